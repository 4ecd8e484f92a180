/*
 * Holds four text values for one room as plain get/set properties. There are no checks, and
 * nothing ties the values to each other.
 */
namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// A room lessons take place in.
    /// </summary>
    public class Room
    {
        /// <summary>
        /// The fields start as empty strings, so a value that was never set reads as empty text,
        /// not null.
        /// </summary>
        private string id = string.Empty;
        private string name = string.Empty;
        private string code = string.Empty;
        private string description = string.Empty;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }
    }
}
