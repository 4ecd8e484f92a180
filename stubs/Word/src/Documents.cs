// Stands in for Word's Documents collection (Microsoft.Office.Interop.Word.Documents).
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public class Documents
    {
        /// <summary>
        /// Like Word, a missing file fails the open with a COMException.
        /// </summary>
        public Document Open(string fileName)
        {
            string path = Path.GetFullPath(fileName);
            if (!File.Exists(path))
                throw new COMException("Sorry, we couldn't find your file. (" + path + ")");
            return new Document(path);
        }
    }
}
