using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// HistoryNodeStringComparer
    /// </summary>
    public class HistoryNodeStringComparer : IComparer
    {
        /// <summary>
        /// Implements IComparer interface for history node based lists 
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
            HistoryNode left = (HistoryNode)objectX;
            HistoryNode right = (HistoryNode)objectY;

            // Either argument that is not a HistoryNode throws InvalidCastException.
            return left.History.CompareTo(right.History);
        }
    }
}
