/*
 * Holds one academic year as a plain settable record made of an id, a name, and start and end
 * dates.
 */
using System;

namespace FrogExtractorLibrary.Data.Admin
{
    public class AcademicYear
    {
        #region Fields (4) 

        /// <summary>
        /// Dates start at DateTime.MinValue and strings at empty. The getters never return null
        /// unless null is set, and a MinValue date means no other value was assigned.
        /// </summary>
        private DateTime end_date = DateTime.MinValue;
        private string id = string.Empty;
        private string name = string.Empty;
        private DateTime start_date = DateTime.MinValue;

        #endregion Fields 

        #region Constructors (1) 

            /// <summary>
            /// Empty because the field initializers already set every default.
            /// </summary>
            public AcademicYear()
            {

            }

        #endregion Constructors 

        #region Properties (4) 

            public DateTime EndDate
            {
                get { return end_date; }
                set { end_date = value; }
            }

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
            
            public DateTime StartDate
            {
                get { return start_date; }
                set { start_date = value; }
            }

        #endregion Properties 
    }
}
