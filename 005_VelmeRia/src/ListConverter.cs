using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;

namespace VelmeRia
{
    /// <summary>
    /// Shows a List&lt;string&gt; column of the data browser as one comma-separated string.
    /// </summary>
    public class ListConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            List<string> list = value as List<string>;
            return list == null ? string.Empty : string.Join(", ", list);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
