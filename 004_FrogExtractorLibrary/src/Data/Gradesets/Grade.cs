/*
 * Describes one grade within a grade set history, with a label, a numeric value and an order, and
 * compares two grades by a chosen field. GradeComparer passes its comparison choice into the
 * two-argument CompareTo, which switches on it. String fields go through
 * Extensions.ComparePossiblyNullStrings and numbers through their own CompareTo. The default case
 * compares the text that GradeStringConverter makes of each grade.
 */
using System;
using System.Text;

namespace FrogExtractorLibrary.Data.Gradesets
{
    public class Grade
    {
        private String id = String.Empty;
        private String description = String.Empty;
        private String gradesetHistoryId = String.Empty;
        private String label = String.Empty;
        private double val;
        private int order;

        public Grade() : base()
        {
        }

        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        public String GradesetHistoryId
        {
            get { return gradesetHistoryId; }
            set { gradesetHistoryId = value; }
        }

        public String Label
        {
            get { return label; }
            set { label = value; }
        }

        public double Value
        {
            get { return val; }
            set { val = value; }
        }

        public int Order
        {
            get { return order; }
            set { order = value; }
        }

        /// <summary>
        /// Casts with as, so obj must be a Grade for the comparison to work on it; this overload
        /// always uses the default text comparison.
        /// </summary>
        public int CompareTo(Object obj)
        {
            return CompareTo(obj as Grade, GradeComparer.ComparisonType.Default);
        }

        /// <summary>
        /// Returns a negative, zero or positive result in the usual comparer way; grade must not be
        /// null, since its fields are read directly.
        /// </summary>
        public int CompareTo(Grade grade, GradeComparer.ComparisonType comparisonMethod)
        {
            switch (comparisonMethod)
            {
                case GradeComparer.ComparisonType.Description:
                    return Extensions.ComparePossiblyNullStrings(description, grade.description);
                case GradeComparer.ComparisonType.GradesetHistoryId:
                    return Extensions.ComparePossiblyNullStrings(gradesetHistoryId, grade.gradesetHistoryId);
                case GradeComparer.ComparisonType.Label:
                    return Extensions.ComparePossiblyNullStrings(label, grade.label);
                // Points compares Value as doubles, e.g. 4.5 against 6 gives a negative result.
                case GradeComparer.ComparisonType.Points:
                    return val.CompareTo(grade.Value);
                case GradeComparer.ComparisonType.Order:
                    return order.CompareTo(grade.order);
                case GradeComparer.ComparisonType.Id:
                    return Extensions.ComparePossiblyNullStrings(id, grade.id);
                default:
                    // A new converter is made on each call, and its two strings are compared under
                    // the current culture.
                    GradeStringConverter gsc = new GradeStringConverter();
                    return ((String)gsc.Convert(this, null, null, System.Globalization.CultureInfo.CurrentCulture)).CompareTo(((String)gsc.Convert(grade, null, null, System.Globalization.CultureInfo.CurrentCulture)));
            }
        }
    }
}
