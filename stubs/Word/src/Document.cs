// Stands in for a Word document (Microsoft.Office.Interop.Word._Document / Document). Export to PDF
// runs LibreOffice: soffice --headless --convert-to pdf --outdir <dir> <file>.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public interface _Document
    {
        void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport = false,
            WdExportOptimizeFor OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint,
            WdExportRange Range = WdExportRange.wdExportAllDocument, int From = 1, int To = 1,
            WdExportItem Item = WdExportItem.wdExportDocumentContent, bool IncludeDocProps = false, bool KeepIRM = true,
            WdExportCreateBookmarks CreateBookmarks = WdExportCreateBookmarks.wdExportCreateNoBookmarks,
            bool DocStructureTags = true, bool BitmapMissingFonts = true, bool UseISO19005_1 = false);
        void Close();
    }

    public class Document : _Document
    {
        private readonly string path;

        internal Document(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The whole document is exported; the page range, markup and bookmark options have no
        /// LibreOffice counterpart on its command line and are not used. Failures are COMExceptions, as from Word.
        /// </summary>
        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport = false,
            WdExportOptimizeFor OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint,
            WdExportRange Range = WdExportRange.wdExportAllDocument, int From = 1, int To = 1,
            WdExportItem Item = WdExportItem.wdExportDocumentContent, bool IncludeDocProps = false, bool KeepIRM = true,
            WdExportCreateBookmarks CreateBookmarks = WdExportCreateBookmarks.wdExportCreateNoBookmarks,
            bool DocStructureTags = true, bool BitmapMissingFonts = true, bool UseISO19005_1 = false)
        {
            if (ExportFormat != WdExportFormat.wdExportFormatPDF)
                throw new COMException("Only PDF export is available.");
            string target = Path.GetFullPath(OutputFileName);
            // soffice names its output after the source, so it writes into a folder of its own and
            // the result is moved to the name asked for.
            string outDir = Path.Combine(Path.GetTempPath(), "soffice-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(outDir);
            try
            {
                var start = new ProcessStartInfo("soffice",
                    "--headless --convert-to pdf --outdir \"" + outDir + "\" \"" + path + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    CreateNoWindow = true
                };
                string output;
                int exitCode;
                try
                {
                    using (Process process = Process.Start(start))
                    {
                        output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                        process.WaitForExit();
                        exitCode = process.ExitCode;
                    }
                }
                catch (Exception e)
                {
                    throw new COMException("LibreOffice (soffice) could not be started: " + e.Message);
                }
                string produced = Path.Combine(outDir, Path.GetFileNameWithoutExtension(path) + ".pdf");
                if (exitCode != 0 || !File.Exists(produced))
                    throw new COMException("LibreOffice could not convert '" + path + "' (exit code " + exitCode + "): " + output.Trim());
                if (File.Exists(target))
                    File.Delete(target);
                File.Move(produced, target);
            }
            finally
            {
                Directory.Delete(outDir, true);
            }
        }

        public void Close()
        {
        }
    }
}
