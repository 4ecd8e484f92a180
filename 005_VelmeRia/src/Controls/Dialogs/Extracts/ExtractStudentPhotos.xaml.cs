/*
 * Holds the on/off choice for extracting student photos and mirrors it to and from
 * schedule.Photos.Students. BuildFromSchedule reads the flag into the checkbox, PopulateSchedule
 * writes the checkbox back and returns the same schedule, and Extract gives the current state.
 * TurnOn and TurnOff change the checkbox, background brush and status icon as one unit, and the
 * checkbox handlers route user clicks through them.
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
    /// Interaction logic for ExtractStudentPhotos.xaml
    /// </summary>
    public partial class ExtractStudentPhotos : UserControl, Classes.IScheduleDefinition
    {
        Controller controller;

        /// <summary>
        /// TurnOn touches XAML-defined elements, so it runs only after InitializeComponent, and the
        /// control therefore opens switched on.
        /// </summary>
        public ExtractStudentPhotos(Controller controller)
        {
            this.controller = controller;
            InitializeComponent();

            // default to on
            TurnOn();
        }

        public bool Extract()
        {
            return (bool)chkStudents.IsChecked;
        }

        public void BuildFromSchedule(SchoolSchedule schedule)
        {
            // Both schedule methods move onto the UI thread first, because WPF controls may only
            // be read or changed by the thread that owns them.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action(() => { this.BuildFromSchedule(schedule); }));
                return;
            }

            if (schedule.Photos.Students)
                TurnOn();
            else
                TurnOff();
        }

        public SchoolSchedule PopulateSchedule(SchoolSchedule schedule)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action(() => { this.PopulateSchedule(schedule); }));
                // Invoke blocks until the re-run call finishes, and that call sets the flag on
                // this same object, so the returned schedule is already up to date.
                return schedule;
            }

            if ((bool)chkStudents.IsChecked)
                schedule.Photos.Students = true;
            else
                schedule.Photos.Students = false;

            return schedule;
        }

        public void TurnOn()
        {
            // FindResource throws if the brush key cannot be found in the resource scope.
            gdMain.Background              = (System.Windows.Media.Brush)FindResource("FrogDarkGreyBrush");
            chkStudents.IsChecked          = true;
            image_icon_status.Source       = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/VelmeRia;component/Images/icon_Tick.png", UriKind.Relative));
        }

        public void TurnOff()
        {
            gdMain.Background              = (System.Windows.Media.Brush)FindResource("FrogButtonDisabledForeground");
            chkStudents.IsChecked          = false;
            image_icon_status.Source       = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/VelmeRia;component/Images/icon_Cross.png", UriKind.Relative));
        }

        private void chkStudents_Checked(object sender, RoutedEventArgs e)
        {
            TurnOn();
        }

        private void chkStudents_Unchecked(object sender, RoutedEventArgs e)
        {
            TurnOff();
        }

    }
}
