/*
 * Orders HistoryNode objects by passing their History values to History.CompareTo with the stored
 * ComparisonMethod, which the parameterless constructor sets to Default.
 */
using FrogExtractorLibrary.Data.Gradesets;
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// HistoryNodeComparer
    /// </summary>
    public class HistoryNodeComparer : IComparer<HistoryNode>
    {
        public HistoryNodeComparer() : this(HistoryComparer.ComparisonType.Default)
        { }

        public HistoryNodeComparer(HistoryComparer.ComparisonType comparisonMethod)
        {
            ComparisonMethod = comparisonMethod;
        }

        public HistoryComparer.ComparisonType ComparisonMethod
        {
            get;
            set;
        }

        public int Compare(HistoryNode historyNodeX, HistoryNode historyNodeY)
        {
            // Both nodes are dereferenced without checks, so a null node throws
            // NullReferenceException. ComparisonMethod is settable, and it must stay fixed during
            // one sort.
            return historyNodeX.History.CompareTo(historyNodeY.History, ComparisonMethod);
        }
    }
}
