using System;
using System.Globalization;

namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// A one-way converter from a gradeset to display text.
    /// </summary>
    public class GradesetStringConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Gradeset gradeset = value as Gradeset;
            if (gradeset == null)
            {
                return null;
            }

            return string.Format(culture, "{0} ({1})", gradeset.Name, gradeset.Id);
        }
    }
}
