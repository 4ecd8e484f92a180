using FrogExtractorLibrary.Data.Gradesets;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// GradeNodeStringComparer
    /// </summary>
    public class GradeNodeStringComparer : IComparer
    {
        /// <summary>
        /// Implements IComparer interface for grade node based lists 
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
            GradeNode left = (GradeNode)objectX;
            GradeNode right = (GradeNode)objectY;
            // Both arguments must be GradeNode, or the cast throws.
            return left.Grade.CompareTo(right.Grade);
        }
    }



    /// <summary>
    /// GradeNode
    /// </summary>
    public class GradeNode
    {
        public GradeNode(Grade grade)
        {
            Grade = grade;
        }

        /// <summary>
        /// Grade
        /// </summary>
        public Grade Grade
        {
            get;
            set;
        }
    }
}
