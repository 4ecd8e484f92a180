using System;
using System.Globalization;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// A one-way converter from a result node to display text.
    /// </summary>
    public class ResultNodeStringConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ResultNode node = value as ResultNode;
            if (node == null)
            {
                return null;
            }

            return string.Format(culture, "{0:d} {1} ({2})", node.Result.Date, node.Result.Value, node.Result.Id);
        }
    }
}
