/*
 * Describes one period of a grade set, with optional From and To dates, and compares two periods
 * by a chosen field. HistoryComparer supplies the field choice to the two-argument CompareTo. Ids
 * use Extensions.ComparePossiblyNullStrings, and the default case compares the text that
 * HistoryStringConverter produces for each period.
 */
using System;
using System.Linq;
using System.Text;

namespace FrogExtractorLibrary.Data.Gradesets
{
    public class History
    {
        private String id = String.Empty;
        private String gradesetId = String.Empty;
        /// <summary>
        /// A null From or To means that end of the period is not set.
        /// </summary>
        private DateTime? from;
        private DateTime? to;

        public History() : base()
        {
        }

        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        public String GradesetId
        {
            get { return gradesetId; }
            set { gradesetId = value; }
        }

        public DateTime? From
        {
            get { return from; }
            set { from = value; }
        }

        public DateTime? To
        {
            get { return to; }
            set { to = value; }
        }

        /// <summary>
        /// Casts with as, so obj must be a History; this overload always uses the default
        /// comparison.
        /// </summary>
        public int CompareTo(Object obj)
        {
            return CompareTo(obj as History, HistoryComparer.ComparisonType.Default);
        }

        /// <summary>
        /// From and To are compared as dates; a null date sorts after any date, as with the
        /// possibly null strings. Default uses HistoryStringConverter output.
        /// </summary>
        public int CompareTo(History history, HistoryComparer.ComparisonType comparisonMethod)
        {
            switch (comparisonMethod)
            {
                case HistoryComparer.ComparisonType.GradesetId:
                    return Extensions.ComparePossiblyNullStrings(gradesetId, history.gradesetId);
                case HistoryComparer.ComparisonType.From:
                    // Only when both sides have a date are they compared as DateTime values; if
                    // either side is missing, the ToString forms of both are compared as strings
                    // instead.
                    return from.HasValue && history.from.HasValue ? from.Value.CompareTo(history.from.Value) : Extensions.ComparePossiblyNullStrings(from.ToString(), history.from.ToString());
                case HistoryComparer.ComparisonType.To:
                    return to.HasValue && history.to.HasValue ? to.Value.CompareTo(history.to.Value) : Extensions.ComparePossiblyNullStrings(to.ToString(), history.to.ToString());
                case HistoryComparer.ComparisonType.Id:
                    return Extensions.ComparePossiblyNullStrings(id, history.id);
                default:
                    // A new converter is made per call, and its strings are compared under the
                    // current culture.
                    HistoryStringConverter hsc = new HistoryStringConverter();
                    return ((String)hsc.Convert(this, null, null, System.Globalization.CultureInfo.CurrentCulture)).CompareTo(((String)hsc.Convert(history, null, null, System.Globalization.CultureInfo.CurrentCulture)));
            }
        }
    }
}
