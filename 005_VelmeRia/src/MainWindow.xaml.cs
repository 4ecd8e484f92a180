/*
 * Builds one Backend around the PASS controller type, gives it to each dialog (schools, OAuth,
 * diagnostics, CSV creation, extract/export) and wires their events so that choosing a school
 * drives the rest. Until a school is selected, the buttons that need one are locked under
 * NoSchoolKey. The first selection unlocks them, fills the custom-settings rows and initialises
 * extractExport once. Custom settings and the OAuth result are saved per school through the
 * controller's settings. If the controller cannot be started, the listed buttons are disabled and
 * only the error is shown.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using FrogExtractorLibrary.Settings;
using VelmeRia.Controls;
using School = FrogExtractorLibrary.Settings.School;

namespace VelmeRia
{
    /// <summary>
    /// Hosts the dialogs over one Backend for the PASS controller, and the current school's custom
    /// settings.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Passed to ControlIsEnabledLock both when the constructor disables the per-school buttons
        /// and when schools_SelectionChanged enables them again.
        /// </summary>
        private const string NoSchoolKey = "NoSchool";

        /// <summary>
        /// Stays null when the controller fails to start, which is what Window_Closing checks for.
        /// </summary>
        private Backend backend;
        /// <summary>
        /// Set after the first school selection so that extractExport.Initialise runs only once.
        /// </summary>
        private bool extractExportInitialised;

        public MainWindow()
        {
            InitializeComponent();

            try
            {
                // The controller type is passed rather than an instance, so anything its
                // construction throws lands in the catch below.
                backend = new Backend(typeof(PASSExtractorLibrary.Controller));
            }
            catch (Exception ex)
            {
                // Instance runs the controller's constructor (installation path, settings, logs);
                // reflection wraps what it throws.
                Exception reason = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
                label_school.Content = "The PASS library could not be started: " + reason.Message;
                // Unlike the NoSchool lock further down, this also disables button_schools,
                // because no dialog has a backend to work with.
                foreach (Button button in new[] { button_schools, button_oauth, button_extractExport, button_diagnostics, button_csvCreate, button_saveCustom, button_testConnection })
                    button.IsEnabled = false;
                new ExceptionBox(reason).Show();
                // Returning here leaves backend null and no events wired, so the window stays open
                // showing only the error.
                return;
            }

            // Every dialog needs the backend before UpdateSchoolsList raises SelectionChanged, and
            // that handler calls into extractExport.
            schools.Backend = backend;
            schools.school_control.Backend = backend;
            oauth.Backend = backend;
            diagnostics.Backend = backend;
            csvCreate.Backend = backend;
            extractExport.SetBackend(backend);

            backend.SchoolChangedEvent += diagnostics.SchoolChangedEventHandler;
            backend.UiDiagnosticsStateChanged += diagnostics.HandleUiDiagnosticsStateChanged;
            schools.SelectionChanged += schools_SelectionChanged;
            schools.DefaultSchoolChanged += schools_DefaultSchoolChanged;
            oauth.Hidden += oauth_Hidden;

            // button_schools is left out so that a school can still be picked while the others
            // wait for one.
            foreach (Button button in new[] { button_oauth, button_extractExport, button_diagnostics, button_csvCreate, button_saveCustom, button_testConnection })
                backend.ControlIsEnabledLock(button, false, NoSchoolKey);

            // Selects the last or default school, which raises SelectionChanged.
            schools.UpdateSchoolsList();
        }

        private void schools_SelectionChanged(object sender, SimpleSelectionChangedEventArgs e)
        {
            // A selection change that adds nothing keeps the current school and the button state
            // as they are.
            if (e.AddedItems.Count == 0)
                return;

            // Only the first added item is used.
            School school = (School)e.AddedItems[0];
            // The backend is told first, because the save and test handlers act on
            // backend.CurrentSchool.
            backend.SelectSchool(school);
            label_school.Content = school.Name;
            ShowCustomSettings(school);

            // ExtractExport builds its panels once, for the first school selected.
            if (!extractExportInitialised)
            {
                extractExport.Initialise();
                extractExportInitialised = true;
            }

            // Releases the lock taken in the constructor under the same key.
            foreach (Button button in new[] { button_oauth, button_extractExport, button_diagnostics, button_csvCreate, button_saveCustom, button_testConnection })
                backend.ControlIsEnabledLock(button, true, NoSchoolKey);
        }

        private void schools_DefaultSchoolChanged(object sender, EventArgs e)
        {
            // On a change of default school, the main settings are saved rather than a school
            // record.
            backend.Controller.Settings().Save(backend.Controller.MainSettings());
        }

        /// <summary>
        /// The access token is kept on the school, so it is saved once authorisation worked.
        /// </summary>
        private void oauth_Hidden(object sender, ModalDialogHiddenEventArgs e)
        {
            // Nothing is saved when the dialog closed without changes.
            if (e.ChangesMade)
                backend.Controller.Settings().Schools().Save(backend.CurrentSchool);
        }

        private void ShowCustomSettings(School school)
        {
            // The rows are rebuilt for each school, so no value from the previously selected
            // school remains.
            stackPanel_custom.Children.Clear();
            foreach (Custom custom in backend.Controller.CustomSettings())
            {
                CustomSetting row = new CustomSetting(custom);
                // Each row pairs one Custom defined by the controller with this school's stored
                // value under that Custom's Key.
                row.Value = school.CustomSettings[custom.Key];
                stackPanel_custom.Children.Add(row);
            }
        }

        private void button_saveCustom_Click(object sender, RoutedEventArgs e)
        {
            // The cast assumes every child was added by ShowCustomSettings. Values are copied back
            // by key and the whole school is then saved, so edits count only after this click.
            foreach (CustomSetting row in stackPanel_custom.Children)
                backend.CurrentSchool.CustomSettings[row.Setting.Key] = row.Value;
            backend.Controller.Settings().Schools().Save(backend.CurrentSchool);
        }

        /// <summary>
        /// Tests the current school's SQL connection; edited custom settings count once saved.
        /// </summary>
        private void button_testConnection_Click(object sender, RoutedEventArgs e)
        {
            // On failure the controller's ConnectionError is shown, read straight after the test
            // that set it.
            if (backend.TestConnectionCurrentSchool())
                MessageBox.Show("The connection test succeeded.", "Test Connection", MessageBoxButton.OK);
            else
                new ExceptionBox(backend.Controller.ConnectionError).Show();
        }

        private void button_schools_Click(object sender, RoutedEventArgs e)
        {
            schools.Show();
        }

        private void button_oauth_Click(object sender, RoutedEventArgs e)
        {
            oauth.Show();
        }

        private void button_extractExport_Click(object sender, RoutedEventArgs e)
        {
            extractExport.Show();
        }

        private void button_diagnostics_Click(object sender, RoutedEventArgs e)
        {
            diagnostics.Show();
        }

        private void button_csvCreate_Click(object sender, RoutedEventArgs e)
        {
            csvCreate.Show();
        }

        /// <summary>
        /// The run log only hides itself on Close unless RealClose is set, and would keep the
        /// application running.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // When the controller never started, the dialogs never got a backend, so there is
            // nothing to shut down.
            if (backend == null)
                return;
            diagnostics.AbortTabs();
            // RealClose must be set before Close; otherwise the log window only hides and keeps
            // the application running.
            extractExport.LogWindow.RealClose = true;
            extractExport.LogWindow.Close();
        }
    }
}
