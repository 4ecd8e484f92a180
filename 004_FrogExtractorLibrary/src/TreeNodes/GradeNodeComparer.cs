/*
 * Orders GradeNode objects by passing their Grade values to Grade.CompareTo with the chosen
 * ComparisonMethod, which is Default unless a constructor argument sets it.
 */
using FrogExtractorLibrary.Data.Gradesets;
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// GradeNodeComparer
    /// </summary>
    public class GradeNodeComparer : IComparer<GradeNode>
    {
        public GradeNodeComparer() : this(GradeComparer.ComparisonType.Default)
        { }

        public GradeNodeComparer(GradeComparer.ComparisonType comparisonMethod)
        {
            ComparisonMethod = comparisonMethod;
        }

        public GradeComparer.ComparisonType ComparisonMethod
        {
            get;
            set;
        }

        public int Compare(GradeNode gradeNodeX, GradeNode gradeNodeY)
        {
            // Neither node is checked, so a null node throws NullReferenceException. Changing
            // ComparisonMethod during a sort mixes two orderings.
            return gradeNodeX.Grade.CompareTo(gradeNodeY.Grade, ComparisonMethod);
        }
    }
}
