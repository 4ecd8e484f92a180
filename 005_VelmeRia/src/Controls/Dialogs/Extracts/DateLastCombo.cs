/*
 * A combo box whose items carry ExtractDateLast values in their Tag, so Set selects by value and
 * Get reads the chosen value back; one week starts selected.
 */
using System.Windows.Controls;
using FrogExtractorLibrary.Extractors;

namespace VelmeRia.Controls.Dialogs.Extracts
{
    /// <summary>
    /// Picks how far back a "Last" extract reaches, one item per ExtractDateLast value.
    /// </summary>
    public class DateLastCombo : ComboBox
    {
        public DateLastCombo()
        {
            Items.Add(new ComboBoxItem { Content = "1 week", Tag = ExtractDateLast.Week1 });
            Items.Add(new ComboBoxItem { Content = "2 weeks", Tag = ExtractDateLast.Weeks2 });
            Items.Add(new ComboBoxItem { Content = "1 month", Tag = ExtractDateLast.Month1 });
            Items.Add(new ComboBoxItem { Content = "3 months", Tag = ExtractDateLast.Months3 });
            Items.Add(new ComboBoxItem { Content = "6 months", Tag = ExtractDateLast.Months6 });
            Items.Add(new ComboBoxItem { Content = "Current academic year", Tag = ExtractDateLast.CurrentAcademicYear });
            // Starting on an item keeps SelectedItem non-null, which the cast in Get depends on.
            SelectedIndex = 0;
        }

        public void Set(ExtractDateLast value)
        {
            foreach (ComboBoxItem item in Items)
            {
                // With no matching Tag the selection stays as it was; the loop runs past a match,
                // so a later duplicate would win.
                if ((ExtractDateLast)item.Tag == value)
                    SelectedItem = item;
            }
        }

        public ExtractDateLast Get()
        {
            return (ExtractDateLast)((ComboBoxItem)SelectedItem).Tag;
        }
    }
}
