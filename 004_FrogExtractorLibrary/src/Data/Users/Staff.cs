/*
 * Extends User with staff-only details: a staff code, a teaching number, a start date, a status
 * and a primary email address. Each is stored in a field and exposed through a property with no
 * checks.
 */
using System;

namespace FrogExtractorLibrary.Data.Users
{
    public class Staff : User
    {
        private string staffCode = string.Empty;
        private string teachingNumber = string.Empty;
        /// <summary>
        /// Not initialised, so it holds DateTime.MinValue until it is set, and status holds the
        /// zero value of StaffStatus.
        /// </summary>
        private DateTime startDate;
        private StaffStatus status;
        /// <summary>
        /// UserStringConverter also accepts Staff wrapped in a KeyValuePair keyed by string, and it
        /// unwraps the pair to read the inherited name fields.
        /// </summary>
        private string email_primary = string.Empty;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Staff() { }

        /// <summary>
        /// Staff code
        /// </summary>
        public string StaffCode
        {
            get { return staffCode; }
            set { staffCode = value; }
        }
        
        /// <summary>
        /// Teaching number
        /// </summary>
        public string TeachingNumber
        {
            get { return teachingNumber; }
            set { teachingNumber = value; }
        }

        /// <summary>
        /// Start date
        /// </summary>
        public DateTime StartDate
        {
            get { return startDate; }
            set { startDate = value; }
        }

        /// <summary>
        /// Status
        /// </summary>
        public StaffStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        /// <summary>
        /// Primary email address
        /// </summary>
        public string EmailPrimary
        {
            get { return email_primary; }
            set { email_primary = value; }
        }
    }
}
