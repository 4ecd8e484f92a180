using System;
using System.Text.RegularExpressions;

namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// Describes a downloaded document. The description and local filename are filtered, while the
    /// remote filename is stored exactly as given.
    /// </summary>
    public class Document
    {
        private Regex rgx; //Regular expression that can remove invalid characters from the description
        private string description = string.Empty;
        private string local_filename = string.Empty;
        private string remote_filename = string.Empty;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Document()
        {
            // Keeps only ASCII letters, digits, dot, space and hyphen. For example, "Term 1:
            // Maths/Eng.pdf" becomes "Term 1 MathsEng.pdf".
            rgx = new Regex(@"[^a-zA-Z0-9. -]");
        }

        /// <summary>
        /// Identifier
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get { return description; }
            // Regex.Replace throws ArgumentNullException on null, so a value must be supplied.
            set { description = rgx.Replace(value, ""); }
        }

        /// <summary>
        /// User identifier
        /// </summary>
        public string UserId { get; set; }

        /// <summary>
        /// Local filename
        /// </summary>
        public string LocalFilename
        {
            get { return local_filename; }
            // The stored name may differ from the remote one. For example, "a&b.doc" becomes
            // "ab.doc", so two distinct remote names can map to the same local name.
            set { local_filename = rgx.Replace(value, ""); }
        }

        /// <summary>
        /// Remote filename
        /// </summary>
        public string RemoteFilename
        {
            get { return remote_filename; }
            // Not filtered, because it must match the name on the server.
            set { remote_filename = value; }
        }

        /// <summary>
        /// Last modified
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Category
        /// </summary>
        public string Category { get; set; }
    }
}
