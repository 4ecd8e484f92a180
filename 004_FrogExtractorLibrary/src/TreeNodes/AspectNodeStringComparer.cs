using FrogExtractorLibrary.Data.Assessment;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// AspectNodeStringComparer
    /// </summary>
    public class AspectNodeStringComparer : IComparer
    {
        /// <summary>
        /// Implements IComparer interface for aspect node based lists 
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
            AspectNode left = (AspectNode)objectX;
            AspectNode right = (AspectNode)objectY;

            // A new converter is made on every comparison, so sorting large lists allocates
            // repeatedly.
            AspectStringConverter aspectConverter = new AspectStringConverter();

            // Uses the current culture's string ordering, so the order can change between
            // machines. A null converter result throws here.
            return ((string)aspectConverter.Convert(left.Aspect, null, null, CultureInfo.CurrentCulture)).CompareTo(((string)aspectConverter.Convert(right.Aspect, null, null, CultureInfo.CurrentCulture)));
        }
    }
}
