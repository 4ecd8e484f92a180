/*
 * Describes one attendance code: its mark character, description, whether it applies to lessons, a
 * DFES category and an optional statistical meaning. StatisticalMeaningId folds that optional
 * meaning into a numeric id, so callers get a number even for codes that never had a meaning set.
 * Summary.LoadMarks reads the same DFES category to decide which counter a mark adds to.
 */
using System;

namespace FrogExtractorLibrary.Data.Attendance
{
    public class Code
    {
        private String id = String.Empty;
        /// <summary>
        /// The '#' stands until a real mark is set; Lesson and Registration use the same default.
        /// </summary>
        private char mark = '#';
        private String description = String.Empty;
        private Boolean is_lesson = false;
        /// <summary>
        /// Starts at Unkown, which Summary.LoadMarks counts as an unexplained absence.
        /// </summary>
        private DFESDescription dfesDescription = DFESDescription.Unkown;
        /// <summary>
        /// Left null until set; no default meaning is chosen here.
        /// </summary>
        private StatisticalMeaning? statisticalMeaning;

        public Code()
        {
        }

        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        public char Mark
        {
            get { return mark; }
            set { mark = value; }
        }

        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        public bool IsLesson
        {
            get { return is_lesson; }
            set { is_lesson = value; }
        }

        public DFESDescription DFESDescription
        {
            get { return dfesDescription; }
            set { dfesDescription = value; }
        }

        public StatisticalMeaning? StatisticalCodeMeaning
        {
            get { return statisticalMeaning; }
            set { statisticalMeaning = value; }
        }

        /// <summary>
        /// Maps the statistical meaning to a number from 1 to 6. Null and NONE both count as
        /// NoMarkRecorded and give 6, e.g. an unset code returns 6. Any other value not listed
        /// returns 0.
        /// </summary>
        public int StatisticalMeaningId()
        {
            int toRet = 0;
            StatisticalMeaning? scMeaning = null;
            // Folding null and NONE into one value first lets a single switch case serve all three
            // inputs.
            if (statisticalMeaning == null || statisticalMeaning.Value == StatisticalMeaning.NONE)
            {
                scMeaning = StatisticalMeaning.NoMarkRecorded;
            }
            else
            {
                scMeaning = statisticalMeaning;
            }

            if (scMeaning != null)
            {
                // Example: AuthorisedAbsence reaches its case and sets toRet to 3.
                switch (scMeaning)
                {
                    case StatisticalMeaning.Present:
                        toRet = 1;
                        break;
                    case StatisticalMeaning.ApprovedEducationalAbsence:
                        toRet = 2;
                        break;
                    case StatisticalMeaning.AuthorisedAbsence:
                        toRet = 3;
                        break;
                    case StatisticalMeaning.UnauthorisedAbsence:
                        toRet = 4;
                        break;
                    case StatisticalMeaning.AttendanceNotRequired:
                        toRet = 5;
                        break;
                    case StatisticalMeaning.NoMarkRecorded:
                        toRet = 6;
                        break;
                }
            }
            return toRet;

        }
    }
}
