/*
 * Dialog that creates a Windows scheduled task to run Extractor.exe with a prepared command line,
 * then records the matching SchoolSchedule under its school. Before Create is pressed, the caller
 * must hand in the controller, scheduler, folder, command line, schedule and school through
 * Initialise and the Set methods, because the click handler uses all of them. buttonCreate_Click
 * checks the form, builds the start moment and passes it to CreateTask. CreateTask replaces any
 * task of the same name through schtasks and shows each error that schtasks reports.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using SchTasks;

using FrogExtractorLibrary;
using FrogExtractorLibrary.Extractors;
using FrogExtractorLibrary.Settings;


namespace VelmeRia.Controls.Dialogs
{
    /// <summary>
    /// Interaction logic for ScheduleTask.xaml
    /// </summary>
    public partial class ScheduleTask : ModalDialog
    {
        Controller controller;
        SchTasks.SchTasks scheduler;
        SchTasks.Folder folder;
        string commandLine;
        SchoolSchedule schedule;
        FrogExtractorLibrary.Settings.School school;


        public ScheduleTask()
        {
            InitializeComponent();

            //Default creation date to tomorrow.
            datePickerTask.SelectedDate = DateTime.Today.AddDays(1);
        }

        public void Initialise(Controller controller, SchTasks.SchTasks scheduler)
        {
            this.controller = controller;
            this.scheduler = scheduler;
        }
        public void SetFolder(SchTasks.Folder folder)
        {
            this.folder = folder;
        }

        public void SetCommandLine(string commandLine)
        {
            this.commandLine = commandLine;
        }
        public void SetSchedule(SchoolSchedule schedule)
        {
            this.schedule = schedule;
        }
        public void SetSchool(FrogExtractorLibrary.Settings.School school)
        {
            this.school = school;
        }

        /// <summary>
        /// A null task leaves the form as a new task with the default name, and only Daily and
        /// Weekly tasks can be loaded, since any other type throws.
        /// </summary>
        public void SetTask(SchTasks.Task task)
        {
            if (task == null)
            {
                textBoxName.Text = "New Task";
                return;
            }
            textBoxName.Text = task.Name;
            switch (task.ScheduleType)
            {
                case "Daily":
                    radioButtonDaily.IsChecked = true;
                    break;
                case "Weekly":
                    radioButtonWeekly.IsChecked = true;
                    break;
                default:
                    throw new Exception("Unhandled trigger type.");
            }

            // Date and time are applied separately, so a task missing either keeps the form's
            // current value for that part.
            if (task.StartDate.HasDate)
                datePickerTask.SelectedDate = task.StartDate.Date;

            if (task.StartTime.HasTime)
                timePicker.SelectedTime = task.StartTime.Time;
        }

        public void CreateTask(SchTasks.SchTasks scheduler, SchTasks.Folder folder, string name, string path, string commandline, DateTime startDate, ArgsBuilder.ScheduleOptions scheduleOptions)
        {
            try
            {
                // Deleting first turns creation into a replace when the name already exists in the
                // folder.
                var task = folder.GetTask(name);
                folder.DeleteTask(task.Name);
            }
            catch (Exception)
            {
                //don't care, exception will be thrown if it doesnt exist.
            }
            var builder = scheduler.NewTask(name, folder.Name, path, commandline, scheduleOptions);
            // The start moment is split into a day-first date string and a 24-hour time string for
            // the builder.
            builder.StartDate = startDate.ToString("dd/MM/yyyy");
            builder.StartTime = startDate.ToString("HH:mm:ss");
            builder.RunAsUsername = "NT AUTHORITY\\SYSTEM";
            if (scheduleOptions == ArgsBuilder.ScheduleOptions.WEEKLY)
                builder.Days = startDate.DayOfWeek.ToString().ToUpper().Substring(0, 3);
            string cargs = builder.GetArguments();
            var response = scheduler.Create(builder);
            // An Error line followed by an Empty-typed line gets that next line's message
            // appended, and every error message ends with the schtasks arguments used.
            for (var i = 0; i < response.Lines.Length; i++)
            {
                if (response.Lines[i].Type == ResponseLine.LineType.Error)
                {
                    string information = response.Lines[i].Message;
                    if (response.Lines.Length > (i+1) && response.Lines[i+1].Type == ResponseLine.LineType.Empty)
                        information += string.Format("\r\n{0}", response.Lines[i + 1].Message);
                    information += string.Format("\r\nschtasks /CREATE{0}", cargs);
                    MessageBox.Show(information);
                }
            }
        }
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void buttonCreate_Click(object sender, RoutedEventArgs e)
        {
            // If neither radio button is checked, options keeps the enum's default value.
            ArgsBuilder.ScheduleOptions options = new ArgsBuilder.ScheduleOptions();
            if (radioButtonDaily.IsChecked.Value == true)
                options = ArgsBuilder.ScheduleOptions.DAILY;
            else if (radioButtonWeekly.IsChecked.Value == true)
                options = ArgsBuilder.ScheduleOptions.WEEKLY;
            if (String.IsNullOrEmpty(textBoxName.Text))
            {
                MessageBox.Show("Task name must not be empty.");
                return;
            }
            // Names are compared case-insensitively, so a schedule that differs only in case is
            // rejected.
            foreach (SchoolSchedule otherschedule in school.Schedules)
            {
                if (textBoxName.Text.ToLower() == otherschedule.Name.ToLower())
                {
                    MessageBox.Show("Schedule with name \"" + textBoxName.Text + "\" already exists");
                    return;
                }
            }
            if (!datePickerTask.SelectedDate.HasValue)
            {
                MessageBox.Show("Task date must not be empty.");
                return;
            }
            // Date and time combine into one moment, so the picked day plus a SelectedTime of
            // 09:30:00 gives 09:30 on that day.
            DateTime startDate = datePickerTask.SelectedDate.Value + timePicker.SelectedTime;

            string path = System.IO.Path.Combine(controller.InstallationPath(), "Extractor.exe");
            CreateTask(scheduler, folder, textBoxName.Text, path, commandLine, startDate, options);
            // CreateTask only reports errors by message box, so the schedule is named, added and
            // saved whether or not the task was created.
            schedule.Name = textBoxName.Text;
            school.Schedules.Add(schedule);
            controller.Settings().Schools().Save(school);
            Hide();
        }


    }
}
