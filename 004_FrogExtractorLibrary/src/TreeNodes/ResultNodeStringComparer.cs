using FrogExtractorLibrary.Data.Assessment;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// ResultNodeStringComparer
    /// </summary>
    public class ResultNodeStringComparer : IComparer
    {
        /// <summary>
        /// Implements IComparer interface for result node based lists 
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
            ResultNode left = (ResultNode)objectX;
            ResultNode right = (ResultNode)objectY;

            ResultNodeStringConverter resultNodeConverter = new ResultNodeStringConverter();

            // Comparison uses the current culture, and a null converter result throws. A new
            // converter is made on every call.
            return ((string)resultNodeConverter.Convert(left, null, null, CultureInfo.CurrentCulture)).CompareTo(((string)resultNodeConverter.Convert(right, null, null, CultureInfo.CurrentCulture)));
        }
    }
}
