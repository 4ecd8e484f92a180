using System;
using System.Globalization;

namespace FrogExtractorLibrary.Data.Gradesets
{
    /// <summary>
    /// A one-way converter from a gradeset history to display text.
    /// </summary>
    public class HistoryStringConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            History history = value as History;
            if (history == null)
            {
                return null;
            }

            return string.Format(culture, "{0:d} - {1:d} ({2})", history.From, history.To, history.Id);
        }
    }
}
