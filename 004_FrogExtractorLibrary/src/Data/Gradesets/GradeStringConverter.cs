using System;
using System.Globalization;

namespace FrogExtractorLibrary.Data.Gradesets
{
    /// <summary>
    /// A one-way converter from a grade to display text.
    /// </summary>
    public class GradeStringConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Grade grade = value as Grade;
            if (grade == null)
            {
                return null;
            }

            return string.Format(culture, "{0} ({1})", grade.Label, grade.Id);
        }
    }
}
