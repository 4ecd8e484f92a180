/*
 * Orders GradesetNode objects by comparing their Gradeset values through Gradeset.CompareTo with
 * the stored ComparisonMethod, which the parameterless constructor sets to Default.
 */
using FrogExtractorLibrary.Data;
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// GradesetNodeComparer
    /// </summary>
    public class GradesetNodeComparer : IComparer<GradesetNode>
    {
        public GradesetNodeComparer() : this(GradesetComparer.ComparisonType.Default)
        { }

        public GradesetNodeComparer(GradesetComparer.ComparisonType comparisonMethod)
        {
            ComparisonMethod = comparisonMethod;
        }

        public GradesetComparer.ComparisonType ComparisonMethod
        {
            get;
            set;
        }

        public int Compare(GradesetNode gradesetNodeX, GradesetNode gradesetNodeY)
        {
            // Both nodes are dereferenced without checks, so a null node throws
            // NullReferenceException. ComparisonMethod is settable, and it must stay fixed for the
            // length of one sort.
            return gradesetNodeX.Gradeset.CompareTo(gradesetNodeY.Gradeset, ComparisonMethod);
        }
    }
}
