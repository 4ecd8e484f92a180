/*
 * Carries one assessment result set: id, name, description, key stage and an optional pair of
 * dates.
 */
using System;

namespace FrogExtractorLibrary.Data.Assessment
{
    public class Resultset
    {
        #region Constructors (1) 

            /// <summary>
            /// Constructor
            /// </summary>
            public Resultset()
            {

            }

        #endregion Constructors 

        #region Properties (6) 

            public string Id
            {
                set;
                get;
            }

            public string Name
            {
                set;
                get;
            }

            public string Description
            {
                set;
                get;
            }

            /// <summary>
            /// Nullable, so a result set may have no start or end date. The string properties here
            /// default to null, unlike AcademicYear's empty strings.
            /// </summary>
            public DateTime? StartDate
            {
                set;
                get;
            }

            public DateTime? EndDate
            {
                set;
                get;
            }

            public string KeyStage
            {
                set;
                get;
            }

        #endregion Properties 
    }
}
