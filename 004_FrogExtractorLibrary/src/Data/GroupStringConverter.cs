using System;
using System.Globalization;

namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// A one-way converter from a group to display text.
    /// </summary>
    public class GroupStringConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Group group = value as Group;
            if (group == null)
            {
                return null;
            }

            return string.Format(culture, "{0} ({1})", group.Name, group.Id);
        }
    }
}
