/*
 * Carries a school's local authority code and name and its own code and name as four plain
 * strings. Each starts empty and is read or written through a property with no validation.
 */
namespace FrogExtractorLibrary.Data
{
    public class SchoolIdentity
    {
        /// <summary>
        /// The LA-prefixed properties below read and write these two local authority fields.
        /// </summary>
        private string localAuthorityCode = string.Empty;
        private string localAuthorityName = string.Empty;
        private string schoolCode = string.Empty;
        private string schoolName = string.Empty;

        /// <summary>
        /// With no arguments, the object starts empty and is filled one property at a time.
        /// </summary>
        public SchoolIdentity() { }

        /// <summary>
        /// Local authority code
        /// </summary>
        public string LACode
        {
            get { return localAuthorityCode; }
            set { localAuthorityCode = value; }
        }

        /// <summary>
        /// Local authority name
        /// </summary>
        public string LAName
        {
            get { return localAuthorityName; }
            set { localAuthorityName = value; }
        }

        /// <summary>
        /// School code
        /// </summary>
        public string SchoolCode
        {
            get { return schoolCode; }
            set { schoolCode = value; }
        }

        /// <summary>
        /// School name
        /// </summary>
        public string SchoolName
        {
            get { return schoolName; }
            set { schoolName = value; }
        }
    }
}
