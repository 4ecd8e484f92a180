/*
 * Turns Word-readable files into PDF copies in the temp folder by driving Word through COM
 * interop. Callers get the single shared converter from Instance, which creates it and starts Word
 * on first use. Convert checks the file's MIME type, opens the file in the Word application held
 * in the word field and exports it as PDF. Once the export is attempted, the finally block quits
 * Word, so the next Convert starts a fresh one. Start refuses Word versions below 12, and a COM
 * failure during export is printed to the console and returned as a null path.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Application = Microsoft.Office.Interop.Word.Application;

namespace FrogExtractorLibrary
{
    public class PdfConverter
    {
        public const string PdfContentType = "application/pdf";
        private static PdfConverter instance;

        private List<String> validMimeTypes = new List<string>()
        {
            "text/xml"
            , "application/msword"
            , "application/vnd.openxmlformats-officedocument.wordprocessingml.document"
        };

        private Application word;

        private PdfConverter()
        {
        }

        public static PdfConverter Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PdfConverter();
                    instance.Start();
                }
                return instance;
            }
        }

        public bool CanConvert(string path)
        {
            // Matches the MIME type returned for the file against the three entries in
            // validMimeTypes, using exact string equality.
            return validMimeTypes.Contains(new FileInfo(path).GetMimeTypeFromFileUsingExtension());
        }

        public string Convert(string path)
        {
            string sourcePath = Path.GetFullPath(path);
            if (!CanConvert(sourcePath))
                throw new Exception("The file '" + sourcePath + "' cannot be converted as it is of type '" + new FileInfo(sourcePath).GetMimeTypeFromFileUsingExtension() + "'.");
            string pdfFilename = Path.GetFileNameWithoutExtension(sourcePath) + ".pdf";
            // The PDF keeps the source's base name with a .pdf extension in the temp folder, so
            // a.doc and a.docx both write to the same a.pdf.
            string targetPath = Path.Combine(Path.GetTempPath(), pdfFilename);
            // This check is needed because Quit in the finally block sets word to null after every
            // call. Only the first Convert after Instance reuses the Word started there.
            if (word == null)
                Start();
            try
            {
                _Document document = word.Documents.Open(sourcePath);
                // Exports the whole document, optimized for print, and the false after the path
                // keeps the PDF from opening after export.
                document.ExportAsFixedFormat(targetPath
                                             , WdExportFormat.wdExportFormatPDF
                                             , false
                                             , WdExportOptimizeFor.wdExportOptimizeForPrint
                                             , WdExportRange.wdExportAllDocument
                                             , 1
                                             , 1
                                             , WdExportItem.wdExportDocumentContent
                                             , false
                                             , true
                                             , WdExportCreateBookmarks.wdExportCreateNoBookmarks
                                             , true
                                             , true
                                             , false
                                             );
                document.Close();
            }
            catch (COMException e)
            {
                Console.WriteLine(e.Message);
                // A null return is the only failure signal on this path, so callers must check it
                // before using the result.
                targetPath = null;
            }
            finally
            {
                // Quit also nulls word, which makes the check above start Word again on the next
                // call.
                Quit();
            }
            return targetPath;
        }

        public void Quit()
        {
            if (word != null)
                word.Quit();
            word = null;
        }

        private void Start()
        {
            // Ends any Word already held before starting another, so this object keeps at most one
            // instance.
            Quit();
            word = new Application();
            decimal version;
            // TryParse leaves version at 0 when Word's version string does not parse, which then
            // fails the check below. For example, "16.0" gives 16, which passes.
            decimal.TryParse(word.Version, out version);
            if (version < 12)
            {
                Quit();
                // Word is quit before throwing, so the failed start leaves no Word held by this
                // object.
                throw new Exception(GetType().Name + " requires word 12 or greater, found " + version + ".");
            }
        }
    }
}
