using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Users;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// GradesetNodeStringComparer
    /// </summary>
    public class GradesetNodeStringComparer : IComparer
    {
        /// <summary>
        /// Implements IComparer interface for gradeset node based lists 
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
            GradesetNode left = (GradesetNode)objectX;
            GradesetNode right = (GradesetNode)objectY;

            // Any argument that is not a GradesetNode throws InvalidCastException.
            return left.Gradeset.CompareTo(right.Gradeset);
        }
    }



    /// <summary>
    /// GradesetNode
    /// </summary>
    public class GradesetNode
    {
        public GradesetNode(Gradeset gradeset) : this()
        {
            Gradeset = gradeset;
        }
        /// <summary>
        /// Private, so HistoryNodes always starts empty rather than null.
        /// </summary>
        private GradesetNode()
        {
            HistoryNodes = new List<HistoryNode>();
        }

        public Gradeset Gradeset
        {
            get;
            set;
        }

        public List<HistoryNode> HistoryNodes
        {
            get;
            set;
        }
    }
}
