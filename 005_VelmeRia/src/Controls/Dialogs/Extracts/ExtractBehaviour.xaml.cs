/*
 * Edits the behaviour part of a SchoolSchedule: an on/off checkbox plus a date window. The window
 * is either a relative period (Last, chosen in cmbDateLast) or a from/to pair of date pickers
 * (Specific). BuildFromSchedule loads schedule.Behaviour into these controls, and PopulateSchedule
 * writes them back, turning the stored strings into enum values and back through
 * controller.Extractors(). TurnOn and TurnOff switch the whole section, while SetLast and
 * SetSpecific enable the controls of one mode and grey the other. TurnOn ends by calling whichever
 * of the two matches the radio buttons.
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
    /// Interaction logic for ExtractBehaviour.xaml
    /// </summary>
    public partial class ExtractBehaviour : UserControl, Classes.IScheduleDefinition
    {
        Controller controller;


        /// <summary>
        /// TurnOn picks its mode from the radio state, and SetLast then makes Last the starting
        /// mode whichever one TurnOn applied.
        /// </summary>
        public ExtractBehaviour(Controller controller)
        {
            this.controller = controller;
            InitializeComponent();

            // default to on
            TurnOn();
            SetLast();
        }

        public bool Extract()
        {
            return (bool)chkBehaviour.IsChecked;
        }

        public void BuildFromSchedule(SchoolSchedule schedule)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(new Action(() => { this.BuildFromSchedule(schedule); }));
                return;
            }

            if (schedule.Behaviour.Extract)
            {
                TurnOn();
                // Any stored date type that does not parse to Specific is loaded as Last.
                if (controller.Extractors().ParseDateType(schedule.Behaviour.DateType) == ExtractDateType.Specific)
                {
                    radSpecific.IsChecked = true;
                    // MinValue marks an unset date, so the picker keeps whatever it already shows,
                    // such as TurnOn's two-week default.
                    if (schedule.Behaviour.SpecificFrom != DateTime.MinValue)
                        dpFrom.SelectedDate = schedule.Behaviour.SpecificFrom;
                    if (schedule.Behaviour.SpecificTo != DateTime.MinValue)
                        dpTo.SelectedDate = schedule.Behaviour.SpecificTo;
                }
                else
                {
                    radLast.IsChecked = true;
                    // The stored LastDate string is parsed back to its period value before being
                    // shown in cmbDateLast.
                    cmbDateLast.Set(controller.Extractors().ParseDateLast(schedule.Behaviour.LastDate));
                }
            }
            else
                TurnOff();
        }

        public SchoolSchedule PopulateSchedule(SchoolSchedule schedule)
        {
            if (!this.Dispatcher.CheckAccess())
            {
                // Invoke waits for the UI-thread call, which fills in this same schedule, so it is
                // returned as is.
                this.Dispatcher.Invoke(new Action(() => { this.PopulateSchedule(schedule); }));
                return schedule;
            }

            if ((bool)chkBehaviour.IsChecked)
            {
                schedule.Behaviour.Extract = true;
                // Comparing with true treats an unset (null) radio as not checked, so the Last
                // branch is the fallback.
                if (radSpecific.IsChecked == true)
                {
                    // Specific
                    schedule.Behaviour.DateType = controller.Extractors().ConvertDateType(ExtractDateType.Specific);
                    // TurnOn fills empty pickers, but the user can clear one. That is reported, and
                    // its date is stored unset (MinValue).
                    if (!dpFrom.SelectedDate.HasValue || !dpTo.SelectedDate.HasValue)
                        MessageBox.Show("Please select both dates for Behaviour.", "Missing Date", MessageBoxButton.OK);
                    // Null-coalescing stores MinValue for a cleared picker, which is the same
                    // marker BuildFromSchedule skips when loading.
                    schedule.Behaviour.SpecificFrom = dpFrom.SelectedDate ?? DateTime.MinValue;
                    schedule.Behaviour.SpecificTo = dpTo.SelectedDate ?? DateTime.MinValue;
                }
                else
                {
                    // Last
                    schedule.Behaviour.DateType = controller.Extractors().ConvertDateType(ExtractDateType.Last);
                    schedule.Behaviour.LastDate = controller.Extractors().ConvertDateLast(cmbDateLast.Get());
                    // Last mode also stores a concrete window fixed at save time. It runs from the
                    // date CalculateLastDate derives from the chosen period up to the current
                    // moment.
                    schedule.Behaviour.SpecificFrom = controller.Extractors().CalculateLastDate(schedule.Behaviour.LastDate);
                    schedule.Behaviour.SpecificTo = DateTime.Now;
                }
            }
            else
                schedule.Behaviour.Extract = false;

            return schedule;
        }

        public void SetLast()
        {
            radLast.IsChecked = true;
            cmbDateLast.IsEnabled = true;
            dpFrom.IsEnabled = false;
            dpTo.IsEnabled = false;

            // In Last mode gdFrom is highlighted and gdSpecific greyed, and SetSpecific swaps the
            // two brushes.
            gdFrom.Background       = (System.Windows.Media.Brush)FindResource("FrogBlueBrush");
            gdSpecific.Background   = (System.Windows.Media.Brush)FindResource("FrogButtonDisabledForeground");
        }

        public void SetSpecific()
        {
            radSpecific.IsChecked = true;
            cmbDateLast.IsEnabled = false;
            dpFrom.IsEnabled = true;
            dpTo.IsEnabled = true;

            gdSpecific.Background   = (System.Windows.Media.Brush)FindResource("FrogBlueBrush");
            gdFrom.Background       = (System.Windows.Media.Brush)FindResource("FrogButtonDisabledForeground");
        }

        public void TurnOn()
        {
            // Empty pickers are filled with a two-week range ending today.
            if (dpTo.Text == "")
                dpTo.SelectedDate = DateTime.Today;
            if (dpFrom.Text == "")
                dpFrom.SelectedDate = DateTime.Today.AddDays(-14);

            gdMain.Background           = (System.Windows.Media.Brush)FindResource("FrogDarkGreyBrush");
            chkBehaviour.IsChecked      = true;
            image_icon_status.Source    = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/VelmeRia;component/Images/icon_Tick.png", UriKind.Relative));

            gdFrom.IsEnabled            = true;
            gdFrom.IsEnabled            = true;
            gdSpecific.IsEnabled        = true;

            // Anything but a checked radLast leads to SetSpecific.
            if ((bool)radLast.IsChecked)
                SetLast();
            else
                SetSpecific();
        }

        public void TurnOff()
        {
            gdMain.Background           = (System.Windows.Media.Brush)FindResource("FrogButtonDisabledForeground");
            chkBehaviour.IsChecked      = false;
            image_icon_status.Source    = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/VelmeRia;component/Images/icon_Cross.png", UriKind.Relative));

            gdFrom.IsEnabled            = false;
            gdFrom.IsEnabled            = false;
            gdSpecific.IsEnabled        = false;

            // Both sub-panels are greyed whatever the mode, and the next TurnOn restores the right
            // highlight through SetLast or SetSpecific.
            gdSpecific.Background       = (System.Windows.Media.Brush)FindResource("FrogButtonDisabledForeground");
            gdFrom.Background           = (System.Windows.Media.Brush)FindResource("FrogButtonDisabledForeground");
        }

        private void radLast_Checked(object sender, RoutedEventArgs e)
        {
            SetLast();
        }

        private void radSpecific_Checked(object sender, RoutedEventArgs e)
        {
            SetSpecific();
        }

        private void chkBehaviour_Checked(object sender, RoutedEventArgs e)
        {
            TurnOn();
        }

        private void chkBehaviour_Unchecked(object sender, RoutedEventArgs e)
        {
            TurnOff();
        }

        

    }
}
