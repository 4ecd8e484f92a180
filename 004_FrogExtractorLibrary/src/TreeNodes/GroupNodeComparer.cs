/*
 * Orders GroupNode objects by their Group values through Group.CompareTo, using the
 * ComparisonMethod given at construction, or Default.
 */
using FrogExtractorLibrary.Data;
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// GroupNodeComparer
    /// </summary>
    public class GroupNodeComparer : IComparer<GroupNode>
    {
        public GroupNodeComparer() : this(GroupComparer.ComparisonType.Default)
        { }

        public GroupNodeComparer(GroupComparer.ComparisonType comparisonMethod)
        {
            ComparisonMethod = comparisonMethod;
        }

        public GroupComparer.ComparisonType ComparisonMethod
        {
            get;
            set;
        }

        public int Compare(GroupNode groupNodeX, GroupNode groupNodeY)
        {
            // A null node throws NullReferenceException. ComparisonMethod can be changed between
            // calls, but changing it during a sort gives an inconsistent order.
            return groupNodeX.Group.CompareTo(groupNodeY.Group, ComparisonMethod);
        }
    }
}
