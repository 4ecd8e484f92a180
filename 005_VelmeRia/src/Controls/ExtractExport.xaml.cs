/*
 * Lets the user choose which data extracts to run for the current school, then either run them at
 * once on a background thread, save them as named schedules on the school, or pass them to a
 * scheduled-task control. SetBackend creates the extract panels, Initialise adds to the layout
 * only those the controller reports data for, and BeforeShow shows or collapses the PEP-dependent
 * panels and points the scheduler control at the school's task folder. SetBackend must therefore
 * run before Initialise, and both before the dialog is shown. Panel choices are gathered into a
 * SchoolSchedule by BuildSchedule and pushed back by PopulateFromSchedule. Controller log messages
 * are written to a separate log window.
 */
using VelmeRia.Controls.Dialogs.Extracts;
using VelmeRia.Classes;
using VelmeRia.Controls.Dialogs;
using FrogExtractorLibrary.CommandLine;
using FrogExtractorLibrary.Logs;
using FrogExtractorLibrary.Settings;
using SchTasks;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Threading;

namespace VelmeRia.Controls
{
    /// <summary>
    /// Interaction logic for ExtractExport.xaml
    /// </summary>
    public partial class ExtractExport : ModalDialog
    {
        /// <summary>
        /// Created in SetBackend; placed first in the layout, so it has no separator of its own.
        /// </summary>
        private ExtractBasic extract_basic;
        private ExtractBehaviour extract_behaviour;
        /// <summary>
        /// Each later panel has its own separator, added just before it and shown or collapsed
        /// together with it.
        /// </summary>
        private Separator extract_behaviour_separator = new Separator();
        private ExtractAttReg extract_att_reg;
        private Separator extract_att_reg_separator = new Separator();
        private ExtractAttLes extract_att_les;
        private Separator extract_att_les_separator = new Separator();
        private ExtractAssessment extract_assessment;
        private Separator extract_assessment_separator = new Separator();
        private ExtractStaffPhotos extract_staffphotos;
        private Separator extract_staffphotos_separator = new Separator();
        private ExtractStudentPhotos extract_studentphotos;
        private Separator extract_studentphotos_separator = new Separator();

        private delegate DateTime DateTimeDelegate(DatePicker datepicker);

        /// <summary>
        /// Supplies the controller and CurrentSchool that almost every method reads; null until
        /// SetBackend is called.
        /// </summary>
        private Backend backend;
        /// <summary>
        /// Root of the local task scheduler; scheduled tasks live under a per-school subfolder,
        /// reached through FrogFolder and SchoolFolder.
        /// </summary>
        private SchTasks.SchTasks scheduler;

        public event VoidResultDelegate SettingsChanged;
        /// <summary>
        /// While true, NotifySettingsChanged neither updates the school nor raises SettingsChanged.
        /// </summary>
        private bool ignoreChanges;

        /// <summary>
        /// False for as long as Worker runs; CanHide returns it, so the dialog refuses to hide
        /// during an extract.
        /// </summary>
        private bool notRunning = true;

        public ExtractExport()
        {
            InitializeComponent();

            scheduler = SchTasks.SchTasks.LocalTasks();

            // One log window is created per dialog and reused across runs; Log and Worker both
            // write to it.
            LogWindow = new Log();

            Shown += OnShowHandler;
            // Reloading the list after the scheduler control closes picks up whatever it saved.
            scheduleTask_Control.Hidden += scheduleTask_Control_Hidden;
        }

        public Log LogWindow { get; set; }


        private Folder FrogFolder
        {
            get
            {
                return scheduler.GetFolder().GetFolder("Frog");
            }
        }

        private Folder SchoolFolder
        {
            get
            {
                // Each school's tasks sit in a subfolder named by its GUID, so CurrentSchool must
                // be set before this is read.
                return FrogFolder.GetFolder(this.backend.CurrentSchool.Guid.ToString());
            }
        }

        /// <summary>
        /// Updates the backend and creates the extract panels
        /// </summary>
        /// <param name="backend">The backend to use</param>
        public void SetBackend(Backend backend)
        {
            // Every panel is built on the same controller; none is visible until Initialise adds
            // it to stackPanelMain.
            this.backend = backend;

            this.extract_basic = new ExtractBasic(this.backend.Controller);
            this.extract_behaviour = new ExtractBehaviour(this.backend.Controller);
            this.extract_att_reg = new ExtractAttReg(this.backend.Controller);
            this.extract_att_les = new ExtractAttLes(this.backend.Controller);
            this.extract_assessment = new ExtractAssessment(this.backend.Controller);
            this.extract_staffphotos = new ExtractStaffPhotos(this.backend.Controller);
            this.extract_studentphotos = new ExtractStudentPhotos(this.backend.Controller);
        }

        public void UpdateSchool()
        {
            
        }

        public void Log(FrogExtractorLibrary.Settings.School school, LogType type, string message)
        {
            // Writes one line per message: a sortable "s" timestamp, the school GUID (Guid.Empty
            // when school is null), the type name left-aligned in nine characters, and the text. A
            // four-letter type name is therefore followed by five spaces, which keeps the columns
            // aligned.
            this.LogWindow.AppendText(string.Format("{0} {1} {2,-9} {3}\r\n",
                DateTime.Now.ToString("s"),
                school == null ? Guid.Empty.ToString() : school.Guid.ToString(),
                type.ToString(),
                message));
        }

        public void DecodeCommandLine(Task registeredTask)
        {
        }

        public void DeleteTask(string name)
        {
           
            // Task names in the school's folder are matched against schedule names, which is how
            // buttonDelete_Click finds the task for a schedule.
            SchoolFolder.DeleteTask(name);
        }

        public void RefreshTasks()
        {

            // Clearing the list also clears its selection, so cmbSchedules_SelectionChanged runs
            // with nothing added and disables Delete and Update.
            cmbSchedules.Items.Clear();
            foreach (SchoolSchedule item in backend.CurrentSchool.Schedules)
            {
                cmbSchedules.Items.Add(item);
            }
            // Items are shown by their Name property rather than by ToString.
            cmbSchedules.DisplayMemberPath = "Name";
        }

        public SchoolSchedule ParseFromCommandLine()
        {
            SchoolSchedule schedule = new SchoolSchedule();
            // Reads this process's own arguments. With a K switch, its parameter is used as a
            // schedule key on the current school; otherwise a new, empty schedule is returned.
            Arguments arguments = Arguments.Parse(Environment.GetCommandLineArgs());

            if (arguments.Has("K"))
            {
               schedule = backend.CurrentSchool.Schedules.GetByKey(arguments["K"].Parameter);
            }

            return schedule;

        }

        /// <summary>
        /// Each panel is added only when the controller reports matching data for the current
        /// school, and each separator goes in with its panel. Every call adds the panels and the
        /// Log handler again. Any exception ends the method silently, leaving whatever was added
        /// before it.
        /// </summary>
        public void Initialise()
        {
            try
            {
                // The basic panel appears only when the school has active students.
                if (backend.Controller.Users().Students().HasActive(backend.CurrentSchool))
                {
                    stackPanelMain.Children.Add(extract_basic);
                }

                // Any one of the four behaviour queries (negative or positive, by dates or latest)
                // is enough to show the behaviour panel.
                if (backend.Controller.Behaviour().Negative().HasByDates(backend.CurrentSchool) ||
                    backend.Controller.Behaviour().Negative().HasLatest(backend.CurrentSchool) ||
                    backend.Controller.Behaviour().Positive().HasByDates(backend.CurrentSchool) ||
                    backend.Controller.Behaviour().Positive().HasLatest(backend.CurrentSchool))
                {
                    stackPanelMain.Children.Add(extract_behaviour_separator);
                    stackPanelMain.Children.Add(extract_behaviour);
                }

                if (backend.Controller.Attendance().Registrations().HasByDates(backend.CurrentSchool) ||
                    backend.Controller.Attendance().Registrations().HasLatest(backend.CurrentSchool) ||
                    backend.Controller.Attendance().Registrations().HasSummary(backend.CurrentSchool))
                {
                    stackPanelMain.Children.Add(extract_att_reg_separator);
                    stackPanelMain.Children.Add(extract_att_reg);
                }

                if (backend.Controller.Attendance().Lessons().HasByDates(backend.CurrentSchool) ||
                    backend.Controller.Attendance().Lessons().HasLatest(backend.CurrentSchool))
                {
                    stackPanelMain.Children.Add(extract_att_les_separator);
                    stackPanelMain.Children.Add(extract_att_les);
                }

                if (backend.Controller.Assessment().Results().HasByDates(backend.CurrentSchool) ||
                    backend.Controller.Assessment().Results().HasLatest(backend.CurrentSchool) ||
                    backend.Controller.Assessment().Aspects().Has(backend.CurrentSchool))
                {
                    stackPanelMain.Children.Add(extract_assessment_separator);
                    stackPanelMain.Children.Add(extract_assessment);
                }

                if (backend.Controller.Users().Staff().Photos().Has(backend.CurrentSchool))
                {
                    stackPanelMain.Children.Add(extract_staffphotos_separator);
                    stackPanelMain.Children.Add(extract_staffphotos);
                }

                if (backend.Controller.Users().Students().Photos().Has(backend.CurrentSchool))
                {
                    stackPanelMain.Children.Add(extract_studentphotos_separator);
                    stackPanelMain.Children.Add(extract_studentphotos);
                }
                // Controller log messages reach the log window from here on, including those
                // written during RunExtract.
                backend.Controller.Logs().OnLogMessage += this.Log;

                // Initialise the scheduler control
                scheduleTask_Control.Initialise(backend.Controller, scheduler);
            }
            catch
            { }
 
        }


        protected override void BeforeShow()
        {
            base.BeforeShow();

            ignoreChanges = true;
            ignoreChanges = false;

            // Check if we have the PEP settings
            if (backend.CurrentSchool.HasPep())
            {
                ShowPep();
            }
            else
            {
                HidePep();
            }
            // Set the folder to that school for the control
            scheduleTask_Control.SetFolder(SchoolFolder);
            // Reloaded on every show, so schedules added or removed elsewhere appear.
            RefreshTasks ();
        }

        /// <summary>
        /// Hiding is refused while Worker runs, because notRunning is false until the extract ends.
        /// </summary>
        protected override bool CanHide()
        {
            return this.notRunning;
        }

        protected override void BeforeHide()
        {
            // The log window closes whenever the dialog hides.
            this.LogWindow.Close();
        }

        /// <summary>
        /// ShowPep and HidePep switch the same four panels and their separators. Collapsed, unlike
        /// Hidden, also frees their space in the stack panel.
        /// </summary>
        private void ShowPep()
        {
            this.extract_behaviour.Visibility = Visibility.Visible;
            this.extract_behaviour_separator.Visibility = Visibility.Visible;
            this.extract_att_reg.Visibility = Visibility.Visible;
            this.extract_att_reg_separator.Visibility = Visibility.Visible;
            this.extract_att_les.Visibility = Visibility.Visible;
            this.extract_att_les_separator.Visibility = Visibility.Visible;
            this.extract_assessment.Visibility = Visibility.Visible;
            this.extract_assessment_separator.Visibility = Visibility.Visible;
        }
        private void HidePep()
        {
            this.extract_behaviour.Visibility = Visibility.Collapsed;
            this.extract_behaviour_separator.Visibility = Visibility.Collapsed;
            this.extract_att_reg.Visibility = Visibility.Collapsed;
            this.extract_att_reg_separator.Visibility = Visibility.Collapsed;
            this.extract_att_les.Visibility = Visibility.Collapsed;
            this.extract_att_les_separator.Visibility = Visibility.Collapsed;
            this.extract_assessment.Visibility = Visibility.Collapsed;
            this.extract_assessment_separator.Visibility = Visibility.Collapsed;
        }

        private void HideScheduler()
        {
            // A zero height hides the scheduler row's contents without removing them.
            this.rowTaskScheduler.Height = new GridLength(0);
        }


        private void taskList_SelectionChanged(object sender, SimpleSelectionChangedEventArgs e)
        {
            // A task counts as selected only when an item was added; a selection cleared to
            // nothing takes the else branch.
            if (e.AddedItems.Count > 0)
            {
                this.buttonDelete.IsEnabled = true;
                Task task = ((TaskItem)e.AddedItems[0]).Task;

                try
                {
                    // Parse the task
                    SchoolSchedule schedule = ParseFromCommandLine();
                    // The schedule comes from this process's command line through
                    // ParseFromCommandLine. Only the two attendance panels are rebuilt from it.
                    extract_att_reg.BuildFromSchedule(schedule);
                    extract_att_les.BuildFromSchedule(schedule);
                    var enable = task.ScheduledTaskState == "Enabled";
                }
                catch (Exception)
                {
                    // On any failure the schedule list is reloaded and the method returns, so the
                    // task name and scheduler control keep their previous values.
                    this.RefreshTasks();
                    return;
                }

                DecodeCommandLine(task);
                this.taskName.Content = task.Name;
                scheduleTask_Control.SetTask(task);
            }
            else
            {
                DecodeCommandLine(null);
                // With nothing selected, the dialog goes into new-task mode and Delete is
                // disabled.
                this.taskName.Content = "New Task";
                scheduleTask_Control.SetTask(null);
                this.buttonDelete.IsEnabled = false;
            }
        }

        private SchoolSchedule BuildSchedule()
        {
            return BuildSchedule(new SchoolSchedule());
        }

        /// <summary>
        /// Walks stackPanelMain's children in layout order, so a later panel sees what earlier ones
        /// wrote. Each panel implementing IScheduleDefinition fills in the schedule and returns it.
        /// Separators fail the cast and are skipped by the empty catch. Called from Worker's
        /// thread, the walk is sent to the dialog's dispatcher.
        /// </summary>
        private SchoolSchedule BuildSchedule(SchoolSchedule schedule)
        {
            if (stackPanelMain.Dispatcher.CheckAccess())
            {
                foreach (UIElement part in stackPanelMain.Children)
                {
                    try
                    {
                        IScheduleDefinition item = (IScheduleDefinition)part;
                        schedule = item.PopulateSchedule(schedule);
                    }
                    catch { /* Must have been a separator */ }
                }
            }
            else
            {
                this.Dispatcher.Invoke((Action)(() => { BuildSchedule(schedule); }));
            }

            return schedule;
        }



        /// <summary>
        /// Fills the basic, behaviour, registration, lesson and assessment panels from the
        /// schedule; the photo panels are not touched.
        /// </summary>
        private void PopulateFromSchedule(SchoolSchedule schedule)
        {
            this.extract_basic.BuildFromSchedule(schedule);
            this.extract_behaviour.BuildFromSchedule(schedule);
            this.extract_att_reg.BuildFromSchedule(schedule);
            this.extract_att_les.BuildFromSchedule(schedule);
            this.extract_assessment.BuildFromSchedule(schedule);
        }

        private void OnShowHandler(object sender, EventArgs e)
        {
          
        }

        private void NotifySettingsChanged()
        {
            if (!ignoreChanges)
            {
                UpdateSchool();

               

                // Checking for null avoids a NullReferenceException when nothing has subscribed.
                if (SettingsChanged != null)
                {
                    SettingsChanged();
                }
            }
        }

       

        
        private void scheduleTask_Control_Hidden(object sender, ModalDialogHiddenEventArgs e)
        {
            this.RefreshTasks();
        }

        /// <summary>
        /// Returns true only when both dates are set and the start is on or after the end. For
        /// example, day 5 to day 5 is invalid, and day 4 to day 5 is not. If either date is
        /// missing, it returns false.
        /// </summary>
        private bool CheckInvalidDates(DatePicker from, DatePicker to)
        {
            if (from.SelectedDate.HasValue && to.SelectedDate.HasValue)
            {
                return from.SelectedDate.Value >= to.SelectedDate.Value;
            }
            else
            {
                return false;
            }
        }

        private void button_RunNow_Click(object sender, RoutedEventArgs e)
        {            
            // The log window is shown before the thread starts, so output from the run is visible.
            // Worker runs on its own thread to keep the UI responsive.
            LogWindow.Show();
            Thread thread = new Thread(new ThreadStart(Worker));
            thread.Start();
        }

        private void button_ScheduleTask_Click(object sender, RoutedEventArgs e)
        {
            // The scheduler control receives the schedule built from the panels, the school, and
            // the command line the controller generates for that pair. Hiding the control then
            // refreshes the list.
            SchoolSchedule schedule = BuildSchedule();
            scheduleTask_Control.SetSchedule(schedule);
            scheduleTask_Control.SetSchool(backend.CurrentSchool);
            scheduleTask_Control.SetCommandLine(backend.Controller.Extractors().GenerateCommandLine(
                backend.CurrentSchool,
                schedule));
            scheduleTask_Control.Show();
        }

        #region Backend comms
        
        
        /// <summary>
        /// Runs on the thread started by button_RunNow_Click. notRunning is cleared first so the
        /// dialog cannot be hidden, and the UI is disabled through the dispatcher. A failing
        /// extract only adds its message to the log. The "=" line, re-enabling and notRunning =
        /// true run after every run, failed or not.
        /// </summary>
        private void Worker()
        {
            this.notRunning = false;
            SetUiEnabled(false);
            // Get the selected Schedule
            SchoolSchedule schedule = BuildSchedule();
            // Set it manual
            schedule.IsManual = true;
            try
            {
                // Run the extract
                backend.Controller.RunExtract(backend.CurrentSchool, schedule);
            }
            catch (Exception e)
            {
                // Something went wrong - log it
                LogWindow.AppendText(e.Message);
            }
            backend.Controller.Logs().LogLine(backend.CurrentSchool, "=");
            SetUiEnabled(true);
            this.notRunning = true;

        }

        private delegate bool IsCheckedDelegate(CheckBox checkBox);
        private bool CheckBoxChecked(CheckBox checkBox)
        {
            // IsChecked is a nullable bool, so .Value throws InvalidOperationException when the
            // box is in its indeterminate state.
            if (checkBox.Dispatcher.CheckAccess())
            {
                return checkBox.IsChecked.Value;
            }
            else
            {
                // A synchronous Invoke returns the delegate's result as an object, which is cast
                // back to bool here.
                return (bool)checkBox.Dispatcher.Invoke(new IsCheckedDelegate(CheckBoxChecked), checkBox);
            }
        }

        private void CheckBoxChecked(CheckBox checkBox, bool isChecked)
        {
            if (checkBox.Dispatcher.CheckAccess())
            {
                checkBox.IsChecked = isChecked;
            }
            else
            {
                checkBox.Dispatcher.Invoke(new Action(() => { CheckBoxChecked(checkBox, isChecked); }));
            }
        }
        

        private DateTime GetDateTime(DatePicker datepicker)
        {
            if (datepicker.Dispatcher.CheckAccess())
            {
                // SelectedDate.Value throws InvalidOperationException when no date has been
                // picked.
                return datepicker.SelectedDate.Value;
            }
            else
            {
                return (DateTime)this.Dispatcher.Invoke(new DateTimePickerDelegate(GetDateTime), datepicker);
            }

        }

        private void SetDateTime(DatePicker datepicker, DateTime dateTime)
        {
            if (datepicker.Dispatcher.CheckAccess())
            {
                datepicker.SelectedDate = dateTime;
            }
            else
            {
                this.Dispatcher.Invoke(new Action(() => { SetDateTime(datepicker, dateTime); } ));
            }
        }


        /// <summary>
        /// Switches the run, schedule and log buttons and the five non-photo panels together. From
        /// another thread, Invoke blocks the caller until the UI thread has applied the change.
        /// </summary>
        private void SetUiEnabled(bool enabled)
        {
            if (this.Dispatcher.CheckAccess())
            {
                this.button_RunNow.IsEnabled = enabled;
                this.button_ScheduleTask.IsEnabled = enabled;

                extract_basic.IsEnabled = enabled;
                extract_behaviour.IsEnabled = enabled;
                extract_att_reg.IsEnabled = enabled;
                extract_att_les.IsEnabled = enabled;
                extract_assessment.IsEnabled = enabled;
                this.button_Log.IsEnabled = enabled;
            }
            else
            {
                // Delegate to the UI thread to change the state
                this.Dispatcher.Invoke( new Action(() => { SetUiEnabled(enabled); } ));
            }
        }


        #endregion

        private SchoolSchedule CurrentSchedule()
        {
            // Null when nothing is selected; callers check for this.
            return (SchoolSchedule)cmbSchedules.SelectedItem;
        }

       
        private void cmbSchedules_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            SchoolSchedule schedule = null;
            // Only a selection of exactly one added item loads a schedule; anything else clears
            // the name and disables Update and Delete.
            if (e.AddedItems.Count == 1)
            {
                schedule = (SchoolSchedule)e.AddedItems[0];
            }

            if (schedule != null)
            {
                this.taskName.Content = schedule.Name;
                buttonDelete.IsEnabled = true;
                buttonUpdate.IsEnabled = true;
                PopulateFromSchedule(schedule);
            }
            else
            {
                this.taskName.Content = string.Empty;
                buttonDelete.IsEnabled = false;
                buttonUpdate.IsEnabled = false;
            }
        }

        private void buttonUpdate_Click(object sender, RoutedEventArgs e)
        {
            SchoolSchedule schedule = CurrentSchedule();

            if (schedule != null)
            {
                // The return value is discarded, so what gets saved is whatever the panels wrote
                // into the selected schedule object. The whole school's settings are then saved.
                BuildSchedule(schedule);
                backend.Controller.Settings().Schools().Save(backend.CurrentSchool);
            }
        }

        private void buttonDelete_Click(object sender, RoutedEventArgs e)
        {
            SchoolSchedule schedule = CurrentSchedule();

            if (schedule != null)
            {
                // The scheduled task sharing the schedule's name is deleted first. The schedule is
                // then removed before RefreshTasks, so the list no longer shows it, and the school
                // is saved last.
                DeleteTask(schedule.Name);
                backend.CurrentSchool.Schedules.Remove(schedule);
                RefreshTasks();
                backend.Controller.Settings().Schools().Save(backend.CurrentSchool);
            }
        } 
        
       

        private void close_image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Hides the dialog, which keeps it for reuse, rather than closing it.
            this.Hide();
        }

        private void img_close_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The close icon switches to a gray image while disabled and back when enabled.
            if ((bool)e.NewValue)
            {
                img_close.Source = new System.Windows.Media.Imaging.BitmapImage(
                    new Uri("pack://application:,,,/VelmeRia;component/Images/close.png"));
            }
            else
            {
                img_close.Source = new System.Windows.Media.Imaging.BitmapImage(
                    new Uri("pack://application:,,,/VelmeRia;component/Images/close_gray.png"));
            }
        }

        private void button_Log_Click(object sender, RoutedEventArgs e)
        {
            // Reopens the log window after a run without starting another one.
            LogWindow.Show();
        }

        

    }
}
