/*
 * Wraps a timetable instance as a control that labels its start and end, returns its start as a
 * DateTime, and collects Period controls in its panel.
 */
using FrogExtractorLibrary.Data;
using System;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls.Timetable {
    /// <summary>
    /// Logica di interazione per Instance.xaml
    /// </summary>
    public partial class Instance : UserControl {

        private FrogExtractorLibrary.Data.Timetables.Instance instance;

        public Instance(FrogExtractorLibrary.Data.Timetables.Instance instance) {
            InitializeComponent();
            this.instance = instance;

            labelTimespan.Content = string.Format("{0} - {1}", this.instance.Start, this.instance.End);
        }

        public DateTime GetDateTime() {
            return instance.Start.Value;
        }

        public void AddPeriod(Period period) {
            stackPanelPeriods.Children.Add(period);
            // Adding a period makes the control visible, whatever visibility it had before.
            Visibility = Visibility.Visible;
        }

    }

}
