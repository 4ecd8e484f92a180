using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// Wraps a list of user nodes in a view sorted by UserNodeStringComparer, for a WPF tree.
    /// </summary>
    public class UserNodeSortedListConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ListCollectionView view = new ListCollectionView((IList)value);
            view.CustomSort = new UserNodeStringComparer();
            return view;
        }
    }
}
