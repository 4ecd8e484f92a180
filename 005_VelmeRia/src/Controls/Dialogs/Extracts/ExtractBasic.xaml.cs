/*
 * Shows one on/off choice for the basic extract and keeps it in step with a SchoolSchedule:
 * BuildFromSchedule copies schedule.Basic.Extract into the checkbox, PopulateSchedule writes the
 * checkbox back, and Extract reports it. TurnOn and TurnOff set the checkbox together with the
 * panel background and a tick or cross icon, and the checkbox handlers call them so the visuals
 * follow user clicks too.
 */
using System.Windows.Controls;
using FrogExtractorLibrary;
using FrogExtractorLibrary.Extractors;
using System.Windows;
using FrogExtractorLibrary.Settings;
using System;

namespace VelmeRia.Controls.Dialogs.Extracts
{
    /// <summary>
    /// Interaction logic for ExtractBasic.xaml
    /// </summary>
    public partial class ExtractBasic : UserControl, Classes.IScheduleDefinition
    {
        Controller controller;

        /// <summary>
        /// The control starts switched on, and TurnOn needs the named elements, so it must run
        /// after InitializeComponent.
        /// </summary>
        public ExtractBasic(Controller controller)
        {
            this.controller = controller;
            InitializeComponent();

            // default to on
            TurnOn();
        }

        public bool Extract()
        {
            // IsChecked is nullable, so the cast throws if the box is ever in its indeterminate
            // (null) state.
            return (bool)chkBasic.IsChecked;
        }

        public void BuildFromSchedule(SchoolSchedule schedule)
        {
            // A call from off the UI thread is re-run on the control's dispatcher, because the
            // checkbox may only be touched there.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action(() => { this.BuildFromSchedule(schedule); }));
                return;
            }

            if (schedule.Basic.Extract)
                TurnOn();
            else
                TurnOff();
        }

        public SchoolSchedule PopulateSchedule(SchoolSchedule schedule)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action(() => { this.PopulateSchedule(schedule); }));
                // Dispatcher.Invoke is synchronous, so by this point the inner call has already
                // written into this same schedule object.
                return schedule;
            }

            if ((bool)chkBasic.IsChecked)
                schedule.Basic.Extract = true;
            else
                schedule.Basic.Extract = false;

            return schedule;
        }

        public void TurnOn()
        {
            gdMain.Background           = (System.Windows.Media.Brush)FindResource("FrogDarkGreyBrush");
            chkBasic.IsChecked          = true;
            image_icon_status.Source    = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/VelmeRia;component/Images/icon_Tick.png", UriKind.Relative));
        }

        public void TurnOff()
        {
            gdMain.Background           = (System.Windows.Media.Brush)FindResource("FrogButtonDisabledForeground");
            chkBasic.IsChecked          = false;
            image_icon_status.Source    = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/VelmeRia;component/Images/icon_Cross.png", UriKind.Relative));
        }

        private void chkBasic_Checked(object sender, RoutedEventArgs e)
        {
            TurnOn();
        }

        private void chkBasic_Unchecked(object sender, RoutedEventArgs e)
        {
            TurnOff();
        }
    }
}
