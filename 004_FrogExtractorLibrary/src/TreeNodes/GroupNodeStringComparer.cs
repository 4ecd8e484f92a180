using FrogExtractorLibrary.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// GroupNodeStringComparer
    /// </summary>
    public class GroupNodeStringComparer : IComparer
    {
        /// <summary>
        /// Implements IComparer interface for group node based lists 
        /// and collections, compares two objects and determines whether 
        /// one should be sorted before or appear in the collection before 
        /// the other depending on their relative value obtained from 
        /// comparing the relative strings in lexicographical order.
        /// </summary>
        /// <param name="objectX">object</param>
        /// <param name="objectY">object</param>
        /// <returns>integer value</returns>
        /// <remarks>
        /// See http://msdn.microsoft.com/en-us/library/system.collections.icomparer.aspx
        /// </remarks>
        public int Compare(object objectX, object objectY)
        {
            GroupNode left = (GroupNode)objectX;
            GroupNode right = (GroupNode)objectY;

            // Any argument that is not a GroupNode throws InvalidCastException.
            return left.Group.CompareTo(right.Group);
        }
    }



    /// <summary>
    /// GroupNode
    /// </summary>
    public class GroupNode
    {
        public GroupNode(Group group) : this()
        {
            Group = group;
        }
        /// <summary>
        /// Private, so StudentNodes always starts empty rather than null.
        /// </summary>
        private GroupNode()
        {
            StudentNodes = new List<StudentNode>();
        }

        public Group Group
        {
            get;
            set;
        }

        /// <summary>
        /// StudentNodes
        /// </summary>
        public List<StudentNode> StudentNodes
        {
            get;
            set;
        }
    }
}
