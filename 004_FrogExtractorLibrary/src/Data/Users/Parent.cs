namespace FrogExtractorLibrary.Data.Users
{
    /// <summary>
    /// A parent contact. Home and work contact details are held as separate sets.
    /// </summary>
    public class Parent : User
    {
        /// <summary>
        /// Starts as the default enum value until it is set.
        /// </summary>
        private ParentStatus status;
        /// <summary>
        /// Every contact string starts empty rather than null, so it can be written out directly.
        /// </summary>
        private string homeTel = string.Empty;
        private string homeMobile = string.Empty;
        private string homeEmail = string.Empty;

        private string workTel = string.Empty;
        private string workMobile = string.Empty;
        private string workEmail = string.Empty;
        /// <summary>
        /// The name of the employer, not of the parent.
        /// </summary>
        private string workName = string.Empty;
        /// <summary>
        /// Paired with WorkName, this is the employer's postcode.
        /// </summary>
        private string workPostcode = string.Empty;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Parent() { }

        /// <summary>
        /// Parental status
        /// </summary>
        public ParentStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Home telephone number
        /// </summary>
        public string HomeTel
        {
            get { return homeTel; }
            set { homeTel = value; }
        }

        /// <summary>
        /// Home mobile number
        /// </summary>
        public string HomeMobile
        {
            get { return homeMobile; }
            set { homeMobile = value; }
        }

        /// <summary>
        /// Home email address
        /// </summary>
        public string HomeEmail
        {
            get { return homeEmail; }
            set { homeEmail = value; }
        }

        /// <summary>
        /// Work telephone number
        /// </summary>
        public string WorkTel
        {
            get { return workTel; }
            set { workTel = value; }
        }
        
        /// <summary>
        /// Work mobile number
        /// </summary>
        public string WorkMobile
        {
            get { return workMobile; }
            set { workMobile = value; }
        }

        /// <summary>
        /// Work email address
        /// </summary>
        public string WorkEmail
        {
            get { return workEmail; }
            set { workEmail = value; }
        }

        /// <summary>
        /// Name of the employer
        /// </summary>
        public string WorkName
        {
            get { return workName; }
            set { workName = value; }
        }

        /// <summary>
        /// Postcode of the employer
        /// </summary>
        public string WorkPostcode
        {
            get { return workPostcode; }
            set { workPostcode = value; }
        }
    }
}
