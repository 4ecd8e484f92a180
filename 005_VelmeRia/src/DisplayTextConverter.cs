using System;
using System.Globalization;
using System.Windows.Data;
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Gradesets;
using FrogExtractorLibrary.TreeNodes;
using Aspect = FrogExtractorLibrary.Data.Assessment.Aspect;

namespace VelmeRia
{
    /// <summary>
    /// Gives the item templates in App.xaml the display text of 004's ...StringConverter classes,
    /// which run under Mono and so are not WPF converters themselves. Any other value is taken
    /// to be a ResultNode.
    /// </summary>
    public class DisplayTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is User)
                return new UserStringConverter().Convert(value, targetType, parameter, culture);
            if (value is Group)
                return new GroupStringConverter().Convert(value, targetType, parameter, culture);
            if (value is Gradeset)
                return new GradesetStringConverter().Convert(value, targetType, parameter, culture);
            if (value is History)
                return new HistoryStringConverter().Convert(value, targetType, parameter, culture);
            if (value is Grade)
                return new GradeStringConverter().Convert(value, targetType, parameter, culture);
            if (value is Aspect)
                return new AspectStringConverter().Convert(value, targetType, parameter, culture);
            return new ResultNodeStringConverter().Convert(value, targetType, parameter, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
