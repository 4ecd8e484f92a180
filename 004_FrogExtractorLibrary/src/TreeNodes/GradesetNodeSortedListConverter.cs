using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// Wraps a list of gradeset nodes in a view sorted by GradesetNodeStringComparer, for a WPF tree.
    /// </summary>
    public class GradesetNodeSortedListConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ListCollectionView view = new ListCollectionView((IList)value);
            view.CustomSort = new GradesetNodeStringComparer();
            return view;
        }
    }
}
