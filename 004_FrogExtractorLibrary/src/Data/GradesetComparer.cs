using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// Adapts Gradeset.CompareTo to IComparer so a sort can pick its field.
    /// </summary>
    public class GradesetComparer : IComparer<Gradeset>
    {
        public enum ComparisonType
        {
            Default,
            Id,
            Name,
            Description
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GradesetComparer() : this (ComparisonType.Default)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GradesetComparer(ComparisonType comparisonMethod)
        {
            // This value is read on every Compare call, so changing it mid-sort gives an
            // inconsistent ordering.
            ComparisonMethod = comparisonMethod;
        }

        /// <summary>
        /// Comparison method
        /// </summary>
        public ComparisonType ComparisonMethod { get; set; }

        /// <summary>
        /// Compares two gradesets
        /// </summary>
        /// <param name="gradesetX"></param>
        /// <param name="gradesetY"></param>
        /// <returns></returns>
        public int Compare(Gradeset gradesetX, Gradeset gradesetY)
        {
            // gradesetX must not be null, because the call is made on it.
            return gradesetX.CompareTo(gradesetY, ComparisonMethod);
        }
    }
}
