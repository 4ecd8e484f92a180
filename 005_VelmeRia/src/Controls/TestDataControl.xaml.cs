/*
 * A status row that runs one test function against a School and shows the outcome through an icon,
 * a status word, a row count and a background shade, next to an extract checkbox. RunTest drives
 * the display in order: reset, highlight and Working, then either Success with the returned count
 * or Failed with zero rows and the exception kept for the status icon's click handler. Every
 * helper that touches controls checks Dispatcher access and otherwise re-invokes itself
 * synchronously on the UI thread, so RunTest may be called from a worker thread. SaveSetting
 * copies the checkbox state into the School through a dot-separated property path. Toggling the
 * checkbox calls CheckBoxChanged and then updateSelectAll.
 */
using FrogExtractorLibrary;
using FrogExtractorLibrary.Settings;
using System;
using System.Data;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace VelmeRia.Controls
{
    public partial class TestDataControl : UserControl
    {
        /// <summary>
        /// Each value is shown in label_status by its name, and every value except Untested also
        /// selects an icon in SetLabel.
        /// </summary>
        public enum Status
        {
            Untested,
            Working,
            Failed,
            Success
        }

        /// <summary>
        /// Called after CheckBoxChanged on every check or uncheck; it may be null, in which case it
        /// is skipped.
        /// </summary>
        VoidResultDelegate updateSelectAll;
        /// <summary>
        /// Only decides whether the user can toggle the checkbox; SetCheckBox still changes it when
        /// this is false.
        /// </summary>
        bool enabled;

        /// <summary>
        /// Property path used by SaveSetting: for "A.B", property A is read from the school, and B
        /// is set on that value if it is a bool.
        /// </summary>
        string setting = String.Empty;
        string group = String.Empty;
        string title = String.Empty;
        string description = String.Empty;

        /// <summary>
        /// Its return value is shown as the row count, and any exception it throws marks the test
        /// as Failed.
        /// </summary>
        Func<School, int> test_function;

        System.Windows.Media.Color backgroundColour;

        /// <summary>
        /// Cleared at the start of each run and set only when the test throws, so after a success
        /// or before any run a click on the icon shows nothing.
        /// </summary>
        Exception lastException;
        
        private void image_icon_status_MouseClick(object sender, MouseButtonEventArgs e)
        {
            if (lastException != null) 
            {
                Controls.ExceptionBox exceptionWindow = new ExceptionBox(lastException);
                exceptionWindow.Show();
            }
        }

        /// <summary>
        /// Extract defaults to unchecked here and enabled to true through the next overload.
        /// </summary>
        public TestDataControl(string setting, string group, string title, Func<School, int> test_function, VoidResultDelegate updateSelectAll) :this(setting, group, title, test_function, updateSelectAll, false)
        {
        }

        public TestDataControl(string setting, string group, string title, Func<School, int> test_function, VoidResultDelegate updateSelectAll, bool on) : this(setting, group, title, test_function, updateSelectAll, on, true)
        {
        }

        public TestDataControl(string setting, string group, string title, Func<School, int> test_function, VoidResultDelegate updateSelectAll, bool extract, bool enabled)
        {
            InitializeComponent();

            this.setting = setting;
            this.group = group;
            this.title = title;

            label_name.Content = this.title;
            this.test_function = test_function;
            this.updateSelectAll = updateSelectAll;
            this.enabled = enabled;

            this.checkbox_extract.IsEnabled = this.enabled;

            this.checkbox_extract.IsChecked = extract;
            // This is the same shade SetDefaultBackground sets, but the rectangle is not repainted
            // until one of the Set*Background methods runs.
            this.backgroundColour = System.Windows.Media.Color.FromArgb(255, 48, 48, 48);
        }

        public VoidResultDelegate CheckBoxChanged { get; set; }
        public string Group 
        {
            get { return group; }
        }
        public string Title
        {
            get { return title; }
        }
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Clears the icon and returns to the default shade; the row count label keeps its last
        /// value.
        /// </summary>
        public void Reset()
        {
            this.SetDefaultBackground();
            this.SetLabel(Status.Untested);

        }
        

        public bool Extract()
        {
            return this.GetCheckBox();
        }

        /// <summary>
        /// The result is true whether the test succeeds or throws; the outcome is recorded in the
        /// labels and in lastException. Reset comes first so a rerun starts from Untested before
        /// switching to the lighter Working shade.
        /// </summary>
        public bool RunTest(School school)
        {
            this.Reset();

            this.SetOtherBackground();
            this.SetLabel(Status.Working);

            try
            {
                lastException = null;
                this.SetLabelCount(test_function(school));
                this.SetDefaultBackground();
                this.SetLabel(Status.Success);
            }
            catch (Exception e)
            {
                lastException = e;
                this.SetDefaultBackground();
                // A failed test shows "0 Rows" rather than the previous count.
                this.SetLabelCount(0);
                this.SetLabel(Status.Failed);
            }

            return true;
        }

        /// <summary>
        /// Off the UI thread, Invoke blocks until the lambda runs; the recursive call then takes
        /// the CheckAccess branch.
        /// </summary>
        public void SetCheckBox(bool isChecked)
        {
            if (this.Dispatcher.CheckAccess())
            {
                checkbox_extract.IsChecked = isChecked;
                return;
            }
            this.Dispatcher.Invoke(
            (System.Action)(() => 
            { 
                SetCheckBox(isChecked);
            }));
        }

        /// <summary>
        /// Off the UI thread, the delegate runs this method again on the UI thread and the boxed
        /// bool result is unboxed here.
        /// </summary>
        public bool GetCheckBox()
        {
           if (this.Dispatcher.CheckAccess())
           {  
                return checkbox_extract.IsChecked.Value;
           }

            return (bool) this.Dispatcher.Invoke(new BooleanResultDelegate(GetCheckBox));
        }

        /// <summary>
        /// Walks the path from the school, replacing current with each non-bool property's value;
        /// the school passed in is returned after being changed in place.
        /// </summary>
        public School SaveSetting(School school)
        {
            object current = school;
            
            foreach (string part in setting.Split('.'))
            {
                PropertyInfo prop = current.GetType().GetProperty(part);
                // For a path "A.B" where B is bool, the first step moves current to school.A and
                // the second writes the checkbox into school.A.B.
                if (prop.PropertyType == typeof(bool)) { prop.SetValue(current, checkbox_extract.IsChecked, null); } // must be end
                else { current = prop.GetValue(current, null); } // iterate
            }

            return school;
        }

        private void SetLabel(Status status)
        {
            if (this.Dispatcher.CheckAccess())
            {
                switch (status)
                {
                    case Status.Failed: 
                        image_icon_status.Source = new BitmapImage(new Uri("/VelmeRia;component/Images/icon_Cross.png", UriKind.Relative));
                        break;
                    case Status.Success:
                        image_icon_status.Source = new BitmapImage(new Uri("/VelmeRia;component/Images/icon_Tick.png", UriKind.Relative));
                        break;
                    case Status.Working: 
                        image_icon_status.Source = new BitmapImage(new Uri("/VelmeRia;component/Images/icon_Working.png", UriKind.Relative));
                        break;
                    default:                         
                        image_icon_status.Source = null;
                        break;
                }
                label_status.Content = status.ToString();
                return;
            }
            this.Dispatcher.Invoke(
            (System.Action)(() =>
            {
                SetLabel(status);
            }));
        }

        private void SetLabelCount(int count)
        {
            if (this.Dispatcher.CheckAccess())
            {
                // A count of 12 is shown as "12 Rows".
                label_count.Content = string.Format("{0} Rows", count.ToString());
                return;
            }
            this.Dispatcher.Invoke(
            (System.Action)(() => 
            { 
                SetLabelCount(count);
            }));
        }

        private void SetDefaultBackground()
        {
            if (this.Dispatcher.CheckAccess())
            {
                backgroundColour = System.Windows.Media.Color.FromArgb(255, 48, 48, 48);
                RefreshBackgroundColour();
                return;
            }
            this.Dispatcher.Invoke(
            (System.Action)(() => 
            { 
                SetDefaultBackground();
            }));
        }

        private void SetOtherBackground()
        {
            if (this.Dispatcher.CheckAccess())
            {
                // The lighter 70 grey (against the default 48) marks the row while its test is
                // running.
                backgroundColour = System.Windows.Media.Color.FromArgb(255, 70, 70, 70);
                RefreshBackgroundColour();
                return;
            }
            this.Dispatcher.Invoke(
            (System.Action)(() => 
            { 
                SetOtherBackground();
            }));
        }

        /// <summary>
        /// Assigns to a control, so it must run on the UI thread; both callers reach it only from
        /// their CheckAccess branch.
        /// </summary>
        private void RefreshBackgroundColour()
        {
            rectangle_bg.Fill = new SolidColorBrush(backgroundColour);
        }

        private void checkbox_extract_Checked(object sender, RoutedEventArgs e)
        {
            checkbox_extract_NotifyChange();
        }

        private void checkbox_extract_Unchecked(object sender, RoutedEventArgs e)
        {
            checkbox_extract_NotifyChange();
        }

        /// <summary>
        /// Both the Checked and Unchecked handlers route here, so either direction of the toggle
        /// notifies the same two callbacks in the same order.
        /// </summary>
        private void checkbox_extract_NotifyChange()
        {
            if (CheckBoxChanged != null)
            {
                CheckBoxChanged();
            }
            if (updateSelectAll != null)
            {
                updateSelectAll();
            }
        }
    }
}
