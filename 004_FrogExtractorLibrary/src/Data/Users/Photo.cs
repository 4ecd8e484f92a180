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
    }
}
