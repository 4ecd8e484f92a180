/*
 * A dialog section that switches the staff photo extract on or off and copies that choice to and
 * from a SchoolSchedule. The checkbox holds the state. TurnOn and TurnOff set it together with the
 * background brush and the tick or cross icon, and the Checked and Unchecked handlers call them so
 * a click restyles the panel. BuildFromSchedule and PopulateSchedule switch to the UI thread
 * before touching the checkbox.
 */
using FrogExtractorLibrary.Settings;

using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace VelmeRia.Controls.Dialogs.Extracts
{
    public partial class ExtractStaffPhotos : VelmeRia.Classes.IScheduleDefinition
    {
        private FrogExtractorLibrary.Controller controller;

        public ExtractStaffPhotos(FrogExtractorLibrary.Controller controller)
        {
            this.controller = controller;
            InitializeComponent();
            // Starts switched on, so staff photos are extracted unless a schedule or the user
            // turns them off.
            TurnOn();
        }

        public bool Extract()
        {
            // IsChecked.Value throws if the box is ever in the null indeterminate state.
            return chkStaff.IsChecked.Value;
        }

        public void BuildFromSchedule(SchoolSchedule schedule)
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (schedule.Photos.Staff) { TurnOn(); } else { TurnOff(); }
            }
            else
            {
                // Invoke blocks until the UI-thread call finishes, so the caller sees the updated
                // state on return.
                this.Dispatcher.Invoke(() => { BuildFromSchedule(schedule); });
            }
        }

        public SchoolSchedule PopulateSchedule(SchoolSchedule schedule)
        {
            if (this.Dispatcher.CheckAccess())
            {
                if (chkStaff.IsChecked.Value)
                {
                    schedule.Photos.Staff = true;
                }
                else
                {
                    schedule.Photos.Staff = false;
                }
            }
            else
            {
                // The same schedule object is filled on the UI thread. Because Invoke waits, the
                // object returned below is already updated.
                this.Dispatcher.Invoke(() => { PopulateSchedule(schedule); });
            }

            return schedule;
        }

        public void TurnOn()
        {
            gdMain.Background = (System.Windows.Media.Brush)FindResource("FrogDarkGreyBrush");
            // Setting IsChecked may raise Checked, which calls TurnOn again. That second pass only
            // reassigns the same values and raises no further event.
            chkStaff.IsChecked = true;
            image_icon_status.Source = new BitmapImage(new Uri(@"/VelmeRia;component/Images/icon_Tick.png", UriKind.Relative));
        }

        public void TurnOff()
        {
            gdMain.Background = (System.Windows.Media.Brush)FindResource("FrogButtonDisabledForeground");
            chkStaff.IsChecked = false;
            image_icon_status.Source = new BitmapImage(new Uri(@"/VelmeRia;component/Images/icon_Cross.png", UriKind.Relative));
        }

        private void chkStaff_Checked(object sender, RoutedEventArgs e)
        {
            TurnOn();
        }

        private void chkStaff_Unchecked(object sender, RoutedEventArgs e)
        {
            TurnOff();
        }
    }
}
