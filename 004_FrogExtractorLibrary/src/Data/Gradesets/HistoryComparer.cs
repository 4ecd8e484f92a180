/*
 * Adapts History's comparison to IComparer<History> for sorting. The chosen ComparisonMethod is
 * handed to History.CompareTo on each Compare, and the parameterless constructor picks Default.
 */
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data.Gradesets
{
    public class HistoryComparer : IComparer<History>
    {
        public enum ComparisonType
        {
            Default,
            Id,
            GradesetId,
            From,
            To
        };

        public HistoryComparer() : this(ComparisonType.Default)
        {
        }
        public HistoryComparer(ComparisonType comparisonMethod)
        {
            ComparisonMethod = comparisonMethod;
        }

        public ComparisonType ComparisonMethod { get; set; }

        /// <summary>
        /// historyX must not be null, since its CompareTo is called directly.
        /// </summary>
        public int Compare(History historyX, History historyY)
        {
            return historyX.CompareTo(historyY, ComparisonMethod);
        }
    }
}
