/*
 * Adapts Grade's field-by-field comparison to IComparer<Grade> so that grades can be sorted, e.g.
 * with List.Sort; the parameterless constructor picks the default text comparison.
 */
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data.Gradesets
{
    public class GradeComparer : IComparer<Grade>
    {
        public enum ComparisonType
        {
            Default,
            Id,
            Description,
            GradesetHistoryId,
            Label,
            Points,
            Order
        };

        public GradeComparer() : this(ComparisonType.Default)
        {
        }
        public GradeComparer(ComparisonType comparisonMethod)
        {
            ComparisonMethod = comparisonMethod;
        }

        /// <summary>
        /// Settable after construction; a change affects every later Compare call.
        /// </summary>
        public ComparisonType ComparisonMethod { get; set; }

        public int Compare(Grade gradeX, Grade gradeY)
        {
            return gradeX.CompareTo(gradeY, ComparisonMethod);
        }
    }
}
