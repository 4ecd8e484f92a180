using System;
using System.Globalization;

namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// A one-way converter from an exam timetable entry to display text.
    /// </summary>
    public class ExamTimetableStringConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ExamTimetable exam = value as ExamTimetable;
            if (exam == null)
            {
                return null;
            }

            return string.Format(culture, "{0:d} {1} ({2})", exam.ExamDate, exam.ExamName, exam.Id);
        }
    }
}
