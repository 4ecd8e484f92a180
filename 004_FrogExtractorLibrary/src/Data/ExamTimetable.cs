using System;
using System.Globalization;

namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// One exam component entry for a student. It is sortable by name, component, id or its
    /// converter text.
    /// </summary>
    public class ExamTimetable : IComparable
    {
        /// <summary>
        /// The unit of this value is not fixed by this type.
        /// </summary>
        private int duration;
        private string id = string.Empty;
        private string student_id = string.Empty;
        private string exam_number = string.Empty;
        private string exam_name = string.Empty;
        /// <summary>
        /// DateTime.MinValue stands for "not set".
        /// </summary>
        private DateTime exam_date = DateTime.MinValue;
        private string board = string.Empty;
        private string level = string.Empty;
        private string component_id = string.Empty;
        private string component_name = string.Empty;

        public ExamTimetable() { }

        /// <summary>
        /// Identifier
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Student identifier
        /// </summary>
        public string StudentId
        {
            get { return student_id; }
            set { student_id = value; }
        }

        /// <summary>
        /// Exam number
        /// </summary>
        public string ExamNumber
        {
            get { return exam_number; }
            set { exam_number = value; }
        }

        /// <summary>
        /// Exam name
        /// </summary>
        public string ExamName
        {
            get { return exam_name; }
            set { exam_name = value; }
        }

        /// <summary>
        /// Exam date
        /// </summary>
        public DateTime ExamDate
        {
            get { return exam_date; }
            set { exam_date = value; }
        }

        /// <summary>
        /// Duration
        /// </summary>
        public int Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        /// <summary>
        /// Board
        /// </summary>
        public string Board
        {
            get { return board; }
            set { board = value; }
        }

        /// <summary>
        /// Level
        /// </summary>
        public string Level
        {
            get { return level; }
            set { level = value; }
        }

        /// <summary>
        /// Component identifier
        /// </summary>
        public string ComponentId
        {
            get { return component_id; }
            set { component_id = value; }
        }

        /// <summary>
        /// Component name
        /// </summary>
        public string ComponentName
        {
            get { return component_name; }
            set { component_name = value; }
        }

        /// <summary>
        /// Compares the exam timetable to another exam timetable using the specified comparison method
        /// </summary>
        /// <param name="exam_timetable">The <see cref="ExamTimetable"/> object to compare to.</param>
        /// <returns>-1 an object precedes the other in the sort order, 0 they occur in the same position, or 1 an object follows the other in the sort order.</returns>
        public int CompareTo(object obj)
        {
            // A non-ExamTimetable argument becomes null here. The named comparison cases then
            // dereference it and throw.
            return CompareTo(obj as ExamTimetable, ExamTimetableComparer.ComparisonType.Default);
        }
        
        /// <summary>
        /// Compares the exam timetable to another exam timetable using the specified comparison method
        /// </summary>
        /// <param name="exam_timetable">The <see cref="ExamTimetable"/> object to compare to.</param>
        /// <param name="comparisonMethod">A <see cref="ExamTimetableComparer.ComparisonType"/> value to determine which comparison method to use.</param>
        /// <returns>
        /// -1 an object precedes the other in the sort order
        /// 0  they occur in the same position
        /// 1  an object follows the other in the sort order
        /// </returns>
        public int CompareTo(ExamTimetable exam_timetable, ExamTimetableComparer.ComparisonType comparisonMethod)
        {
            // The named cases compare a single string field. Default compares the display strings
            // produced by ExamTimetableStringConverter, using current-culture string ordering.
            switch (comparisonMethod)
            {
                case ExamTimetableComparer.ComparisonType.ExamName:
                    return exam_name.ComparePossiblyNullStrings(exam_timetable.exam_name);

                case ExamTimetableComparer.ComparisonType.ComponentName:
                    return component_name.ComparePossiblyNullStrings(exam_timetable.component_name);

                case ExamTimetableComparer.ComparisonType.Id:
                    return id.ComparePossiblyNullStrings(exam_timetable.id);

                case ExamTimetableComparer.ComparisonType.Default:
                default:
                    var cvt = new ExamTimetableStringConverter();
                    // A new converter is created on each comparison, so sorting a large list
                    // builds one converter per compare.
                    return ((string)cvt.Convert(this, null, null, CultureInfo.CurrentCulture)).CompareTo((string)cvt.Convert(exam_timetable, null, null, CultureInfo.CurrentCulture));
            }
        }
    }
}
