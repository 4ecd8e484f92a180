/*
 * A timetable day column that keeps its construction date, exposed read-only as Date, and appends
 * the Instance controls it receives to its panel in call order.
 */
using FrogExtractorLibrary.Data;
using System;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls.Timetable {
    /// <summary>
    /// Logica di interazione per Column.xaml
    /// </summary>

    public partial class Column : UserControl {

        private DateTime date;

        public Column(DateTime date) {
            InitializeComponent();
            this.date = date;

            // The header shows date.Date in parentheses, with its midnight time part included,
            // followed by the weekday name.
            labelDate.Content = string.Format("({0}) {1}", date.Date, date.DayOfWeek);
        }

        public DateTime Date {
            get {
                return date;
            }
        }

        public void AddInstance(Instance instance) {
            stackPanelInstances.Children.Add(instance);
        }

    }

}
