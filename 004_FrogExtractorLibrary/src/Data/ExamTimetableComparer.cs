/*
 * Adapts ExamTimetable.CompareTo(other, method) to IComparer so timetables can be sorted by a
 * chosen key. The key is held in a mutable property that each Compare call reads.
 */
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data
{
    public class ExamTimetableComparer : IComparer<ExamTimetable>
    {
        public enum ComparisonType
        {
            /// <summary>
            /// Listed first, so it is the zero value and what default(ComparisonType) gives;
            /// ExamTimetable maps it to comparing converter strings.
            /// </summary>
            Default,
            Id,
            ExamName,
            ComponentName
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public ExamTimetableComparer() : this (ComparisonType.Default)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ExamTimetableComparer(ComparisonType comparisonMethod)
        {
            ComparisonMethod = comparisonMethod;
        }

        /// <summary>
        /// Comparison method
        /// </summary>
        public ComparisonType ComparisonMethod { get; set; }

        /// <summary>
        /// Compares two exam timetables
        /// </summary>
        /// <param name="exam_timetableX"></param>
        /// <param name="exam_timetableY"></param>
        /// <returns></returns>
        public int Compare(ExamTimetable exam_timetableX, ExamTimetable exam_timetableY)
        {
            // A null X throws here, because its CompareTo is called directly.
            return exam_timetableX.CompareTo(exam_timetableY, ComparisonMethod);
        }
    }
}
