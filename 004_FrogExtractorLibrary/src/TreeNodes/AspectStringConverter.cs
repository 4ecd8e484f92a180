using System;
using System.Globalization;
using FrogExtractorLibrary.Data.Assessment;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// A one-way converter from an assessment aspect to display text.
    /// </summary>
    public class AspectStringConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Aspect aspect = value as Aspect;
            if (aspect == null)
            {
                return null;
            }

            return string.Format(culture, "{0} ({1})", aspect.Name, aspect.Id);
        }
    }
}
