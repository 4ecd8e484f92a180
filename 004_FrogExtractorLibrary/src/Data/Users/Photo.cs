namespace FrogExtractorLibrary.Data.Users
{
    /// <summary>
    /// A photo reference linking an id to a locally saved file.
    /// </summary>
    public class Photo
    {
        /// <summary>
        /// Null until set, while the filename starts empty.
        /// </summary>
        private string id;
        private string localFilename = string.Empty;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Photo()
        {
        }

        /// <summary>
        /// Identifier
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Local file name
        /// </summary>
        public string LocalFilename
        {
            get { return localFilename; }
            set { localFilename = value; }
        }

        /// <summary>
        /// The bytes of the local file, base64 encoded.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public string ImageBase64String
        {
            get { return System.Convert.ToBase64String(System.IO.File.ReadAllBytes(localFilename)); }
        }
    }
}
