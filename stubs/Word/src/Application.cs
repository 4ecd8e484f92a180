// Stands in for Microsoft Word's automation object (Microsoft.Office.Interop.Word.Application).
// There is no Word or COM here: a conversion is handed to LibreOffice (soffice --headless).
namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        private readonly Documents documents = new Documents();

        /// <summary>
        /// The Word version whose calls this stand-in answers: 12 (Word 2007) brought ExportAsFixedFormat.
        /// </summary>
        public string Version
        {
            get { return "12.0"; }
        }

        public Documents Documents
        {
            get { return documents; }
        }

        /// <summary>
        /// No process stays open between conversions (each one runs its own soffice), so the
        /// instance keeps working after Quit, as the callers reuse it.
        /// </summary>
        public void Quit()
        {
        }
    }
}
