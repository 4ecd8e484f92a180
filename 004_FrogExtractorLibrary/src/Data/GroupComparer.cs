using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// Adapts Group.CompareTo to IComparer with a selectable field.
    /// </summary>
    public class GroupComparer : IComparer<Group>
    {
        public enum ComparisonType
        {
            Default,
            Id,
            Name,
            Code,
            Year
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public GroupComparer() : this (ComparisonType.Default)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public GroupComparer(ComparisonType comparisonMethod)
        {
            // Stored in a settable property, so one comparer can be reused with different
            // orderings.
            ComparisonMethod = comparisonMethod;
        }

        /// <summary>
        /// Comparison method
        /// </summary>
        public ComparisonType ComparisonMethod { get; set; }

        /// <summary>
        /// Compares two groups
        /// </summary>
        /// <param name="groupX"></param>
        /// <param name="groupY"></param>
        /// <returns></returns>
        public int Compare(Group groupX, Group groupY)
        {
            // groupX must not be null, because the call is made on it.
            return groupX.CompareTo(groupY, ComparisonMethod);
        }
    }
}
