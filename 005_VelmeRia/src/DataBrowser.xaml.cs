/*
 * Shows any collection in a grid, with one read-only text column for each public instance property
 * of its first item. Rows are filtered by whether the chosen column's text contains the typed
 * text. The filter is set on the collection's default view, so the grid bound to that collection
 * shows only matching rows, and the count label shows how many remain.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VelmeRia
{
    /// <summary>
    /// Interaction logic for DataBrowser.xaml
    /// </summary>
    public partial class DataBrowser : Window
    {
        #region Private Attributes

        private ICollection data;

        #endregion

        #region Public Constructors

        /// <summary>
        /// Columns are generated only when data has at least one item; for an empty or null
        /// collection the grid and the header list stay empty.
        /// </summary>
        public DataBrowser(string title, ICollection data)
        {
            InitializeComponent();

            Title = title;
            
            this.data = data;
            dataGrid_dataset.ItemsSource = data;

            if (this.data != null &&
                this.data.Count > 0)
            {
                // Only the first item's type decides which columns are created.
                IEnumerator enumeratorData = this.data.GetEnumerator();
                enumeratorData.MoveNext();
                foreach (System.Reflection.PropertyInfo propertyInfo in enumeratorData.Current.GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
                {
                    Binding binding = new Binding(propertyInfo.Name);
                    binding.Mode = BindingMode.OneWay;
                    
                    DataGridTextColumn dataGridTextColumn = new System.Windows.Controls.DataGridTextColumn();
                    dataGridTextColumn.Header = propertyInfo.Name;
                    dataGridTextColumn.Binding = binding;

                    // List<string> properties are displayed through ListConverter and cannot be
                    // sorted.
                    if (propertyInfo.PropertyType == typeof(System.Collections.Generic.List<string>))
                    {
                        binding.Converter = new ListConverter();
                        dataGridTextColumn.CanUserSort = false;
                    }

                    dataGrid_dataset.Columns.Add(dataGridTextColumn);

                    comboBox_headers.Items.Add(propertyInfo.Name);
                }
                comboBox_headers.SelectedIndex = 0;
            }
        }

        #endregion

        #region Event listeners


        private void textBox_filter_TextChanged(object sender, TextChangedEventArgs e)
        {
            UpdateFilter();
        }

        private void comboBox_headers_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateFilter();
        }

        
        #endregion

        #region Private Methods

        private void UpdateFilter()
        {
            // Filters on the chosen column's text; no header selection or a null cell keeps the
            // row. SelectedItem is read because Text still holds the old header in SelectionChanged.
            CollectionViewSource.GetDefaultView(data).Filter = item => {

                Type type = item.GetType();

                if (comboBox_headers.SelectedItem != null)
                {
                    object cellValue = type.GetProperty((string)comboBox_headers.SelectedItem).GetValue(item, null);

                    if (cellValue != null)
                    {
                        if (cellValue is DateTime)
                        {
                            // DateTime cells are matched against the sortable "s" format, so typed
                            // text must use year-month-day order with dashes, whatever the
                            // culture. The match is case-sensitive, and empty filter text keeps
                            // every row.
                            return ((DateTime)cellValue).ToString("s").Contains(textBox_filter.Text);
                        }
                        else
                        {
                            return cellValue.ToString().Contains(textBox_filter.Text);
                        }
                    }
                }

                return true;
            };

            // Read after the filter is set, so it counts only the rows that pass.
            label_count.Content = dataGrid_dataset.Items.Count;
        }


        #endregion
    }
}
