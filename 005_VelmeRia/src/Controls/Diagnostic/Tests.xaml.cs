/*
 * Shows a grid of backend test components, runs them on a separate worker thread and colours each
 * row by its result. Start puts RunTest on WorkerThread, which locks the UI, executes the tests,
 * and finally logs a tally and unlocks it. Backend ListChanged events from that thread are
 * marshalled to the dispatcher to recolour the changed row and resync the select-all checkbox. The
 * allTests_Auto flag separates these programmatic checkbox updates from user clicks. The context
 * menu opens extracted data or a stored exception for the selected test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media;
//Extractor
using FrogExtractorLibrary.Diagnostics;
using FrogExtractorLibrary.Logs;
//Base
using VelmeRia.Controls;

namespace VelmeRia.Controls.Diagnostic
{
    /// <summary>
    /// Interaction logic for Tests.xaml
    /// </summary>
    public partial class Tests : DiagnosticsTab
    {
        public Tests()
        {
            InitializeComponent();
            // Rows are painted through ContainerFromIndex, which yields a row only for items that
            // have a generated container, so virtualization is turned off to give every item a row
            // that can be coloured.
            VirtualizingPanel.SetVirtualizationMode(data_grid_tests, VirtualizationMode.Standard);
            VirtualizingPanel.SetIsVirtualizing(data_grid_tests, false);
        }

        /// <summary>
        /// The ListChanged handler is attached before the bound items are set, so edits made during
        /// setup still recolour rows.
        /// </summary>
        protected override void _Initialise()
        {
            Backend.TestsAdvanced.ListChanged += new ListChangedEventHandler(testsAdvanced_ListChanged);
            SetChecked(checkBox_ignoreEmpty, TestComponents.IgnoreEmpty);
            SetChecked(checkBox_ignoreNull, TestComponents.IgnoreNull);
            SetGridItemsSource(Backend.TestsAdvanced);
            UpdateAllTests();
        }

        protected override void _SetUiState(Boolean isEnabled)
        {
            checkBox_ignoreEmpty.IsEnabled = isEnabled;
            checkBox_ignoreNull.IsEnabled = isEnabled;
            checkBox_allTests.IsEnabled = isEnabled;
            // Start and Stop share a place and swap visibility, so only the one that fits the
            // running state shows.
            button_start.Visibility = isEnabled ? Visibility.Visible : Visibility.Hidden;
            button_stop.Visibility = !isEnabled ? Visibility.Visible : Visibility.Hidden;
            button_reset.IsEnabled = isEnabled;
            menu_reset_test.IsEnabled = isEnabled;
            // Columns become read-only while tests run, so selections cannot be edited mid-run.
            foreach (DataGridColumn column in data_grid_tests.Columns) column.IsReadOnly = !isEnabled;

            button_stop.IsEnabled = !isEnabled;
        }

        /// <summary>
        /// Method to set data grid view from any thread
        /// </summary>
        /// <param name="collection">list to bind</param>
        private void SetGridItemsSource(IEnumerable collection)
        {
            if (data_grid_tests.Dispatcher.CheckAccess())
            {
                data_grid_tests.ItemsSource = collection;
            }
            else
            {
                // Invoke is synchronous, so the caller waits until the dispatcher thread has
                // re-entered this method and set the source.
                data_grid_tests.Dispatcher.Invoke(() => { SetGridItemsSource(collection); });
            }
        }

        /// <summary>
        /// Runs the tests
        /// </summary>
        private void RunTest()
        {
            // Runs on the worker thread started by button_start_Click.
            SetUiState(false);
            try
            {
                Backend.TestsAdvanced.ExecuteTests();
            }
            catch (System.Threading.ThreadAbortException)
            {
                // An aborted thread lands here; the runtime rethrows ThreadAbortException when
                // this catch ends, but the finally block below still runs.
                Backend.TestsAdvanced.AbortTests();
            }
            finally
            {
                // Logs whether the run finished or was aborted, e.g. "Complete: 3/5" when three of
                // five tests succeeded, then restores the idle UI.
                Backend.LogMessage(null, LogType.Info, string.Format("Complete: {0}/{1}", Backend.TestsAdvanced.TotalSuccess, Backend.TestsAdvanced.Count));
                SetUiState(true);
            }
        }

        //Events

        /// <summary>
        /// Called when ever the tests are updated
        /// Change the background colour of the tests components
        /// </summary>
        private void testsAdvanced_ListChanged(object sender, ListChangedEventArgs args)
        {
            // Only item edits are handled; additions, removals and resets of the list do not
            // recolour rows here.
            if (args.ListChangedType == ListChangedType.ItemChanged)
            {
                // Results change on the worker thread, and the grid may only be read on its own.
                data_grid_tests.Dispatcher.Invoke(() => { data_grid_tests_UpdateColours(args.NewIndex); });
                // UpdateAllTests marshals itself, so it needs no dispatcher wrapping here.
                UpdateAllTests();
            }
        }

        /// <summary>
        /// Sets the colours based on the test results
        /// </summary>
        private void data_grid_tests_Loaded(object sender, RoutedEventArgs e)
        {//update colours when loaded
            // Backend may still be null if the grid loads before the tab is initialised; rows are
            // then painted later as items change.
            if (Backend != null && Backend.TestsAdvanced != null)
            {
                for (int i = 0; i < Backend.TestsAdvanced.Count; i++)
                    data_grid_tests_UpdateColours(i);
            }
        }

        /// <summary>
        /// Sets the row colour based on the test result
        /// </summary>
        private void data_grid_tests_UpdateColours(int index)
        {
            Color colour = Colors.Transparent;
            // Indexes into the grid's items, which are the bound TestsAdvanced list, so a list
            // index from ListChanged names the same row.
            switch (((TestComponent)data_grid_tests.Items[index]).Result)
            {
                case TestResult.Fail:
                    colour = Color.FromArgb(255, 168, 123, 123);
                    break;
                case TestResult.Pass:
                    colour = Color.FromArgb(255, 123, 168, 123);
                    break;
                case TestResult.NA:
                    colour = Color.FromArgb(255, 168, 168, 123);
                    break;
                case TestResult.Testing:
                    colour = Color.FromArgb(255, 69, 104, 69);
                    break;
                // A result not listed here leaves the row transparent.
                case TestResult.Untested:
                    colour = Color.FromArgb(255, 224, 224, 224);
                    break;
            }
            //attempt to set color
            var row = data_grid_tests.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
            // No row exists until its container is generated; the Loaded handler paints such rows
            // later.
            if (row != null)
            {
                // Both callers run on the UI thread (ListChanged through the dispatcher).
                row.Background = new SolidColorBrush(colour);
            }
        }

        private void checkBox_ignoreEmpty_Unchecked(object sender, RoutedEventArgs e)
        {
            TestComponents.IgnoreEmpty = false;
        }

        private void checkBox_ignoreEmpty_Checked(object sender, RoutedEventArgs e)
        {
            TestComponents.IgnoreEmpty = true;
        }

        private void checkBox_ignoreNull_Checked(object sender, RoutedEventArgs e)
        {
            TestComponents.IgnoreNull = true;
        }

        private void checkBox_ignoreNull_Unchecked(object sender, RoutedEventArgs e)
        {
            TestComponents.IgnoreNull = false;
        }

        /// <summary>
        /// True while UpdateAllTests writes the checkbox, so the Checked and Unchecked handlers do
        /// not push that value back to every test; e.g. deselecting one test unchecks the box, and
        /// without the flag that would deselect all tests.
        /// </summary>
        private bool allTests_Auto = false;

        private void checkBox_allTests_Checked(object sender, RoutedEventArgs e)
        {
            if (!allTests_Auto) SetAllTests(true);
        }

        private void checkBox_allTests_Unchecked(object sender, RoutedEventArgs e)
        {
            if (!allTests_Auto) SetAllTests(false);
        }

        /// <summary>
        /// Returns true for an empty grid, since no item fails the check.
        /// </summary>
        private bool GetAllTests()
        {
            foreach (TestComponent itm in data_grid_tests.Items)
                if (!itm.Selected) return false;
            return true;
        }

        private void SetAllTests(bool selected)
        {
            // Wrapped in an edit so the grid commits the changed Selected values together.
            data_grid_tests.BeginEdit();
            foreach (TestComponent itm in data_grid_tests.Items)
                itm.Selected = selected;
            data_grid_tests.CommitEdit();
        }

        private void UpdateAllTests()
        {
            if (this.Dispatcher.CheckAccess())
            {
                allTests_Auto = true;
                checkBox_allTests.IsChecked = GetAllTests();
                allTests_Auto = false;
            }
            else
            {
                this.Dispatcher.Invoke(() => { UpdateAllTests(); });
            }
        }

        /// <summary>
        /// Method to set checkbox from any thread
        /// </summary>
        private void SetChecked(CheckBox checkBox, Boolean isChecked)
        {
            if (checkBox.Dispatcher.CheckAccess())
            {
                // Setting IsChecked fires the Checked or Unchecked handler, which writes the same
                // value back to TestComponents.
                checkBox.IsChecked = isChecked;
            }
            else
            {
                checkBox.Dispatcher.Invoke(() => { SetChecked(checkBox, isChecked); });
            }
        }

        //Buttons

        private void button_start_Click(object sender, RoutedEventArgs e)
        {
            // A new thread per run, kept in WorkerThread so that AbortThread can stop it.
            WorkerThread = new System.Threading.Thread(RunTest);
            WorkerThread.Start();
        }

        private void button_stop_Click(object sender, RoutedEventArgs e)
        {
            // Disabled at once so a second click cannot request another abort before SetUiState
            // restores the buttons.
            button_stop.IsEnabled = false;
            AbortThread();
        }

        private void button_reset_Click(object sender, RoutedEventArgs e)
        {
            Backend.TestsAdvanced.ResetTests();
        }

        //context menu

        /// <summary>
        /// Enables/disables the buttons in the context menu
        /// </summary>
        private void data_grid_tests_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            TestComponent selected_component = data_grid_tests.SelectedItem as TestComponent;
            menu_view_exception.IsEnabled = selected_component != null && selected_component.HasException();
            // View Data can be enabled for a test that has not succeeded. The click handler also
            // requires Pass, so the menu item then does nothing.
            menu_view_data.IsEnabled = selected_component != null && selected_component.Category == TestCategory.Extract;
            // Tied to the reset button, which _SetUiState disables while tests run.
            menu_reset_test.IsEnabled = button_reset.IsEnabled && selected_component != null;
        }

        private void menu_view_data_Click(object sender, RoutedEventArgs e)
        {
            TestComponent selected_component = data_grid_tests.SelectedItem as TestComponent;
            if (selected_component != null &&
                selected_component.Result == TestResult.Pass &&
                selected_component.Category == TestCategory.Extract)
            {
                // The Extract category is assumed to mean the component is a TestComponent_Extract.
                ICollection collection = (selected_component as TestComponent_Extract).Collection;
                // Dictionaries are detected by interface name, and only their values are passed to
                // the browser, not the key-value pairs.
                if (collection.GetType().GetInterface("IDictionary") != null)
                    collection = ((IDictionary)collection).Values;

                //window to display data
                new DataBrowser(
                    string.Format("{0} {1} {2}", Backend.Controller.Name(), selected_component.Category, selected_component.Name),
                    collection)
                {
                    // Owning window keeps the browser tied to the host window; Show leaves it
                    // non-modal.
                    Owner = Window.GetWindow(this)
                }.Show();
            }

        }

        private void menu_view_exception_Click(object sender, RoutedEventArgs e)
        {
            TestComponent selected_component = data_grid_tests.SelectedItem as TestComponent;
            if (selected_component != null && selected_component.HasException())
                new ExceptionBox(selected_component.GetException()) { Owner = Window.GetWindow(this) }.Show();
        }

        private void menu_reset_test_Click(object sender, RoutedEventArgs e)
        {
            (data_grid_tests.SelectedItem as TestComponent).ResetTest();
        }

    }
}
