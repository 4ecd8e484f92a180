using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// Wraps a list of aspect nodes in a view sorted by AspectNodeStringComparer, for a WPF tree.
    /// </summary>
    public class AspectNodeSortedListConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ListCollectionView view = new ListCollectionView((IList)value);
            view.CustomSort = new AspectNodeStringComparer();
            return view;
        }
    }
}
