/*
 * Diagnostics tab that builds a browsable timetable for a date range and filters it by student or
 * teacher. The refresh button starts a worker thread that runs the build steps in a fixed order:
 * instances, then periods, lessons, groups and rooms, plus a student-to-group index. Each step
 * loads one kind of record through the backend tests and creates controls only for records linked
 * to controls made by an earlier step. The dictionary fields hold these controls by id and are
 * shared between the steps and the selection handlers. Loading runs on the worker, while controls
 * are created and changed on the UI thread through Dispatcher.Invoke.
 */
namespace VelmeRia.Controls.Diagnostic
{
    using System;
    using System.Collections.Generic;
    using VelmeRia.Controls.Timetable;
    using FrogExtractorLibrary.Data.Timetables;
    using FrogExtractorLibrary.Diagnostics;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using Group = VelmeRia.Controls.Timetable.Group;
    using Instance = VelmeRia.Controls.Timetable.Instance;
    using Lesson = VelmeRia.Controls.Timetable.Lesson;
    using Period = VelmeRia.Controls.Timetable.Period;
    using Room = VelmeRia.Controls.Timetable.Room;

    public partial class Timetable : DiagnosticsTab
    {
        /// <summary>
        /// Reads the picker directly when already on its thread; when called from the worker it
        /// re-invokes itself on the picker's dispatcher and returns that result. SelectedDate must
        /// have a value.
        /// </summary>
        private DateTime GetSelectedDate(DatePicker picker)
        {
            return picker.Dispatcher.CheckAccess() ? picker.SelectedDate.Value : (DateTime)picker.Dispatcher.Invoke(new DateTimePickerDelegate(this.GetSelectedDate), new object[] { picker });
        }

        /// <summary>
        /// One timetable column per calendar date, filled by AddInstanceToTimetableStackPanel.
        /// </summary>
        private Dictionary<DateTime, Column> controlColumnsByDate = new Dictionary<DateTime, Column>();

        /// <summary>
        /// Instance controls by period id; BuildTimetablePeriods only creates periods whose id
        /// appears here.
        /// </summary>
        private Dictionary<string, List<Instance>> controlInstancesByPeriodId = new Dictionary<string, List<Instance>>();

        /// <summary>
        /// Period controls by day id, filled alongside controlPeriodsByPeriodId.
        /// </summary>
        private Dictionary<string, List<Period>> controlPeriodsByDayId = new Dictionary<string, List<Period>>();

        /// <summary>
        /// Period controls by period id, one per instance of that period; each lesson is attached
        /// to every control in the matching list.
        /// </summary>
        private Dictionary<string, List<Period>> controlPeriodsByPeriodId = new Dictionary<string, List<Period>>();

        /// <summary>
        /// Lesson controls by group id. Groups are looked up here, and both selection filters walk
        /// these lists as the full set of lessons.
        /// </summary>
        private Dictionary<string, List<Lesson>> controlLessonsByGroupId = new Dictionary<string, List<Lesson>>();

        /// <summary>
        /// Lesson controls by room id, read by BuildTimetableRooms.
        /// </summary>
        private Dictionary<string, List<Lesson>> controlLessonsByRoomId = new Dictionary<string, List<Lesson>>();

        /// <summary>
        /// Lesson controls by teacher id; a lesson with several teachers appears in each of their
        /// lists.
        /// </summary>
        private Dictionary<string, List<Lesson>> controlLessonsByTeacherId = new Dictionary<string, List<Lesson>>();

        /// <summary>
        /// Group controls by subject id, filled as groups are attached to lessons.
        /// </summary>
        private Dictionary<string, List<Group>> controlGroupsBySubjectId = new Dictionary<string, List<Group>>();

        /// <summary>
        /// Group ids each student belongs to, built from teaching group memberships and read when a
        /// student is selected.
        /// </summary>
        private Dictionary<string, List<string>> groupIdsByStudentId = new Dictionary<string, List<string>>();

        public Timetable()
        {
            this.InitializeComponent();

            // The default range runs from today to a week ahead, both at midnight.
            this.datePicker_startDate.SelectedDate = DateTime.Today;
            this.datePicker_endDate.SelectedDate = DateTime.Today.AddDays(7);
        }

        /// <summary>
        /// Empties earlier timetable controls and both combo boxes so the tab starts blank. The
        /// lists reload on the next refresh or drop-down.
        /// </summary>
        protected override void _Initialise()
        {
            this.ClearTimetableStackPanel();
            this.ClearComboBoxes();
        }

        /// <summary>
        /// Disables every input while a worker runs so no new build or list load is started from
        /// them in the meantime.
        /// </summary>
        protected override void _SetUiState(bool isEnabled)
        {
            this.datePicker_startDate.IsEnabled = isEnabled;
            this.datePicker_endDate.IsEnabled = isEnabled;
            this.comboBox_student.IsEnabled = isEnabled;
            this.comboBox_teacher.IsEnabled = isEnabled;
            this.button_refresh.IsEnabled = isEnabled;
        }

        private void ClearComboBoxes()
        {
            // Marshals to the UI thread when needed, since clearing items touches the controls.
            if (this.Dispatcher.CheckAccess())
            {
                // Items cannot be cleared while the loaders' ItemsSource is set, so that goes first.
                this.comboBox_student.ItemsSource = null;
                this.comboBox_student.Items.Clear();
                this.comboBox_student.Items.Refresh();
                this.comboBox_teacher.ItemsSource = null;
                this.comboBox_teacher.Items.Clear();
                this.comboBox_teacher.Items.Refresh();
            }
            else
            {
                this.Dispatcher.Invoke(new Action(() => { this.ClearComboBoxes(); }));
            }
        }

        private void button_refresh_Click(object sender, RoutedEventArgs e)
        {
            // A cleared picker has no date for the worker to read, so the build is not started.
            if (!this.datePicker_startDate.SelectedDate.HasValue || !this.datePicker_endDate.SelectedDate.HasValue)
            {
                MessageBox.Show("Please select a start and an end date.", "Missing Date", MessageBoxButton.OK);
                return;
            }

            // The build runs off the UI thread; the thread is kept in WorkerThread.
            this.WorkerThread = new System.Threading.Thread(this.BuildTimetable);
            this.WorkerThread.Start();
        }

        /// <summary>
        /// Runs on the UI thread inside the Invoke in BuildTimetableInstances. Instances are
        /// grouped by the date part of their start, so two instances on the same day share one
        /// column. A new column is added to the panel and SortChildren is called before the column
        /// is indexed.
        /// </summary>
        private void AddInstanceToTimetableStackPanel(Instance instance)
        {
            DateTime start = instance.GetDateTime().Date;

            if (!this.controlColumnsByDate.ContainsKey(start))
            {
                Column newColumn = new Column(start);
                this.columnStackPanelTimetable.AddChild(newColumn);
                this.columnStackPanelTimetable.SortChildren();
                this.controlColumnsByDate.Add(start, newColumn);
            }

            this.controlColumnsByDate[start].AddInstance(instance);
        }

        private void ClearTimetableStackPanel()
        {
            // Empties the column panel and the listed indexes, on the UI thread because it removes
            // child controls.
            if (this.Dispatcher.CheckAccess())
            {
                this.columnStackPanelTimetable.ClearChildren();
                this.controlColumnsByDate.Clear();
                this.controlInstancesByPeriodId.Clear();
                this.controlPeriodsByDayId.Clear();
                this.controlPeriodsByPeriodId.Clear();
                this.controlLessonsByGroupId.Clear();
                this.controlLessonsByRoomId.Clear();
                this.controlGroupsBySubjectId.Clear();
                this.groupIdsByStudentId.Clear();
            }
            else
            {
                this.Dispatcher.Invoke(new Action(() => { this.ClearTimetableStackPanel(); }));
            }
        }

        /// <summary>
        /// Entry point of the build worker. The steps must run in this order because each keeps
        /// only records whose ids are keys in a dictionary filled by an earlier step. For example,
        /// running lessons before periods would find no period controls and add no lessons.
        /// </summary>
        private void BuildTimetable()
        {
            try
            {
                this.statusWindow.Update("Please Wait...", "Loading Timetable");
                this.statusWindow.Show();
                this.SetUiState(false);
                this.BuildTimetableInstances();
                this.BuildTimetableDays();
                this.BuildTimetablePeriods();
                this.BuildTimetableLessons();
                this.BuildTimetableGroups();
                this.BuildTimetableRooms();
                this.BuildTimetableSubjects();
                this.BuildTimetableTeachers();
                this.BuildTimetableStudentGroups();
            }
            catch (System.Threading.ThreadAbortException) { }
            finally
            {
                // Hides the status window and re-enables the inputs whether the build finishes,
                // returns early or the thread is aborted.
                this.statusWindow.Hide();
                this.SetUiState(true);
            }
        }

        private void BuildTimetableInstances()
        {
            // Both dates are read before anything is cleared or loaded.
            DateTime startDate = this.GetSelectedDate(this.datePicker_startDate);
            DateTime endDate = this.GetSelectedDate(this.datePicker_endDate);

            this.controlInstancesByPeriodId.Clear();
            // Removes the previous columns so a refresh does not add to the old timetable.
            this.ClearTimetableStackPanel();

            this.statusWindow.Update("Please Wait...", "Loading Instances");
            // ExecuteTest fills TimetableInstances on the backend. A null result ends this step
            // with no controls, and later steps then find no matching ids.
            this.Backend.TestsBasic.TestExtractTtInstances.ExecuteTest();
            this.statusWindow.Update("Please Wait...", "Creating Instance Controls");

            if (this.Backend.TestsBasic.TimetableInstances == null)
            {
                return;
            }

            foreach (FrogExtractorLibrary.Data.Timetables.Instance instance in this.Backend.TestsBasic.TimetableInstances)
            {
                // Keeps instances that start on or after the start date and either have no end or
                // end by the end date. The end date is compared with its time, so with the default
                // end at midnight seven days ahead, an instance ending at 09:00 that day is left
                // out.
                if (instance.Start != null && instance.Start >= startDate && (instance.End == null || instance.End <= endDate))
                {
                    this.statusWindow.Describe("Adding: " + instance.Id + "(" + instance.Start + ")");
                    // Invoke blocks until the UI thread has created the control, so the index is
                    // complete when BuildTimetablePeriods reads it from the worker.
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (!this.controlInstancesByPeriodId.ContainsKey(instance.PeriodId))
                            {
                                this.controlInstancesByPeriodId.Add(instance.PeriodId, new List<Instance>());
                            }

                            VelmeRia.Controls.Timetable.Instance c_instance = new VelmeRia.Controls.Timetable.Instance(instance);
                            
                            this.controlInstancesByPeriodId[instance.PeriodId].Add(c_instance);

                            this.AddInstanceToTimetableStackPanel(c_instance);
                        }));
                }
            }
        }

        /// <summary>
        /// Only reports progress; no day controls are created.
        /// </summary>
        private void BuildTimetableDays()
        {
            this.statusWindow.Update("Please Wait...", "Loading Days");
        }

        private void BuildTimetablePeriods()
        {
            this.controlPeriodsByDayId.Clear();
            this.controlPeriodsByPeriodId.Clear();

            this.statusWindow.Update("Please Wait...", "Loading Periods");
            this.Backend.TestsBasic.TestExtractTtPeriods.ExecuteTest();
            this.statusWindow.Update("Please Wait...", "Creating Period Controls");

            if (this.Backend.TestsBasic.TimetablePeriods == null)
            {
                return;
            }
            
            // Walks every loaded period but keeps only those used by a kept instance.
            foreach (FrogExtractorLibrary.Data.Timetables.Period period in this.Backend.TestsBasic.TimetablePeriods.Values)
            {
                if (this.controlInstancesByPeriodId.ContainsKey(period.Id))
                {
                    this.statusWindow.Describe("Adding: " + period.Id + "(" + period.Name + ")");
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (!this.controlPeriodsByDayId.ContainsKey(period.DayId))
                            {
                                this.controlPeriodsByDayId.Add(period.DayId, new List<Period>());
                            }

                            if (!this.controlPeriodsByPeriodId.ContainsKey(period.Id))
                            {
                                this.controlPeriodsByPeriodId.Add(period.Id, new List<Period>());
                            }

                            // Each instance of the period gets its own Period control. A period id
                            // used on Monday and Tuesday therefore yields two controls, one under
                            // each instance.
                            foreach (Instance instance in this.controlInstancesByPeriodId[period.Id])
                            {
                                Period c_period = new Period(period);

                                this.controlPeriodsByPeriodId[period.Id].Add(c_period);

                                this.controlPeriodsByDayId[period.DayId].Add(c_period);

                                instance.AddPeriod(c_period);
                            }
                        }));
                }
            }
        }

        private void BuildTimetableLessons()
        {
            this.controlLessonsByGroupId.Clear();
            this.controlLessonsByRoomId.Clear();
            this.controlLessonsByTeacherId.Clear();

            this.statusWindow.Update("Please Wait...", "Loading Lessons");
            this.Backend.TestsBasic.TestExtractTtLessons.ExecuteTest();
            this.statusWindow.Update("Please Wait...", "Creating Lesson Controls");

            if (this.Backend.TestsBasic.TimetableLessons == null)
            {
                return;
            }
            foreach (FrogExtractorLibrary.Data.Timetables.Lesson lesson in this.Backend.TestsBasic.TimetableLessons)
            {
                // Lessons whose period has no control, such as periods with no instance in the
                // date range, are skipped.
                if (this.controlPeriodsByPeriodId.ContainsKey(lesson.PeriodId))
                {
                    this.statusWindow.Describe("Adding: " + lesson.Id);
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (!this.controlLessonsByGroupId.ContainsKey(lesson.GroupId))
                            {
                                this.controlLessonsByGroupId.Add(lesson.GroupId, new List<Lesson>());
                            }

                            if (!this.controlLessonsByRoomId.ContainsKey(lesson.RoomId)) 
                            {
                                this.controlLessonsByRoomId.Add(lesson.RoomId, new List<Lesson>());
                            }

                            // Every teacher key is created here first, because the loop below adds
                            // to those lists without checking.
                            foreach (string teacherId in lesson.TeacherIds)
                            {
                                if (!this.controlLessonsByTeacherId.ContainsKey(teacherId))
                                {
                                    this.controlLessonsByTeacherId.Add(teacherId, new List<Lesson>());
                                }
                            }

                            // One Lesson control is made per Period control. With the Monday and
                            // Tuesday period controls above, a lesson in that period becomes two
                            // controls, each indexed by group, by room and under every teacher.
                            foreach (Period period in this.controlPeriodsByPeriodId[lesson.PeriodId])
                            {
                                Lesson c_lesson = new Lesson(lesson);

                                this.controlLessonsByGroupId[lesson.GroupId].Add(c_lesson);

                                this.controlLessonsByRoomId[lesson.RoomId].Add(c_lesson);

                                foreach (string teacherId in lesson.TeacherIds)
                                {
                                    this.controlLessonsByTeacherId[teacherId].Add(c_lesson);
                                }

                                period.AddLesson(c_lesson);
                            }
                        }));
                }
            }
        }

        private void BuildTimetableGroups()
        {
            this.controlGroupsBySubjectId.Clear();

            this.statusWindow.Update("Please Wait...", "Loading Groups");
            this.Backend.TestsBasic.TestExtractGroupTeaching.ExecuteTest();
            this.statusWindow.Update("Please Wait...", "Creating Group Controls");

            if (this.Backend.TestsBasic.GroupsTeaching == null)
            {
                return;
            }

            // Only groups with at least one lesson control are kept.
            foreach (FrogExtractorLibrary.Data.Groups.Teaching teachingGroup in this.Backend.TestsBasic.GroupsTeaching.Values)
            {
                if (this.controlLessonsByGroupId.ContainsKey(teachingGroup.Id))
                {
                    this.statusWindow.Describe("Adding: " + teachingGroup.Id + "(" + teachingGroup.Name + ")");
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            if (!this.controlGroupsBySubjectId.ContainsKey(teachingGroup.SubjectId))
                            {
                                this.controlGroupsBySubjectId.Add(teachingGroup.SubjectId, new List<Group>());
                            }

                            // Each lesson control of the group gets its own Group control, and all
                            // of them are listed under the group's subject.
                            foreach (Lesson lesson in this.controlLessonsByGroupId[teachingGroup.Id])
                            {
                                Group c_group = new Group(teachingGroup);

                                this.controlGroupsBySubjectId[teachingGroup.SubjectId].Add(c_group);

                                lesson.AddGroup(c_group);
                            }
                        }));
                }
            }
        }

        private void BuildTimetableRooms()
        {
            this.statusWindow.Update("Please Wait...", "Loading Rooms");
            this.Backend.TestsBasic.TestExtractRooms.ExecuteTest();
            this.statusWindow.Update("Please Wait...", "Creating Room Controls");

            if (this.Backend.TestsBasic.Rooms == null)
            {
                return;
            }
            
            // Only rooms used by a kept lesson get controls, one per lesson control.
            foreach (FrogExtractorLibrary.Data.Room room in this.Backend.TestsBasic.Rooms.Values)
            {
                if (this.controlLessonsByRoomId.ContainsKey(room.Id))
                {
                    this.statusWindow.Describe("Adding: " + room.Id + "(" + room.Name + ")");
                    this.Dispatcher.Invoke(new Action(() =>
                        {
                            foreach (Lesson lesson in this.controlLessonsByRoomId[room.Id])
                            {
                                Room c_room = new Room(room);

                                lesson.AddRoom(c_room);
                            }
                        }));
                }
            }
        }

        /// <summary>
        /// Only reports progress; no subject controls are created.
        /// </summary>
        private void BuildTimetableSubjects()
        {
            this.statusWindow.Update("Please Wait...", "Loading Subjects");
        }

        /// <summary>
        /// Only reports progress; no teacher controls are created.
        /// </summary>
        private void BuildTimetableTeachers()
        {
            this.statusWindow.Update("Please Wait...", "Loading Teachers");
        }

        /// <summary>
        /// Builds the student index from membership records. No controls are made, so it runs on
        /// the worker without Invoke.
        /// </summary>
        private void BuildTimetableStudentGroups()
        {
            this.statusWindow.Update("Please Wait...", "Loading Group Members");
            this.Backend.TestsBasic.TestExtractGroupMembersTeaching.ExecuteTest();

            this.groupIdsByStudentId.Clear();
            
            this.statusWindow.Update("Please Wait...", "Loading Student Groups Dictionary");

            if (this.Backend.TestsBasic.GroupmembersTeaching == null)
            {
                return;
            }
            
            foreach (FrogExtractorLibrary.Data.Groups.Members.Teaching member in this.Backend.TestsBasic.GroupmembersTeaching)
            {
                this.statusWindow.Describe("Adding: " + member.UserId);
                // A student in several groups gets one entry listing every group id in record
                // order; a repeated membership adds the id twice.
                if (!this.groupIdsByStudentId.ContainsKey(member.UserId))
                {
                    this.groupIdsByStudentId.Add(member.UserId, new List<string>());
                }

                this.groupIdsByStudentId[member.UserId].Add(member.GroupId);
            }
        }

        /// <summary>
        /// Loads the student list only while the box is empty. The first open fetches it, and later
        /// opens reuse it until ClearComboBoxes empties it.
        /// </summary>
        private void comboBox_student_DropDownOpened(object sender, EventArgs e)
        {
            if (!this.comboBox_student.HasItems)
            {
                this.WorkerThread = new System.Threading.Thread(this.comboBox_student_Load);
                this.WorkerThread.Start();
            }
        }

        /// <summary>
        /// Runs on its own worker thread, with the same status window and disabled inputs as the
        /// build.
        /// </summary>
        private void comboBox_student_Load()
        {
            try
            {
                this.statusWindow.Update("Please Wait...", "Loading Students");
                this.statusWindow.Show();
                this.SetUiState(false);
                this.Backend.TestsBasic.TestExtractStudentsActive.ExecuteTest();
                this.Dispatcher.Invoke(new Action(() => 
                {
                    this.comboBox_student.ItemsSource = null;
                    if (this.Backend.TestsBasic.StudentsActive != null)
                    {
                        // The box gets a new list of the current student values, so its items are
                        // Student objects, which the selection handler casts.
                        this.comboBox_student.ItemsSource = new List<FrogExtractorLibrary.Data.Users.Student>(this.Backend.TestsBasic.StudentsActive.Values);
                    }
                    this.comboBox_student.Items.Refresh();
                }));
            }
            catch (System.Threading.ThreadAbortException) { }
            finally
            {
                this.statusWindow.Hide();
                this.SetUiState(true);
            }
        }

        /// <summary>
        /// Shows only lessons of groups the selected student belongs to. Every group with lesson
        /// controls is checked, so a student with no memberships, or none in the loaded groups,
        /// hides every lesson.
        /// </summary>
        private void comboBox_student_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.comboBox_student.SelectedItem == null ||
                this.groupIdsByStudentId == null ||
                this.controlLessonsByGroupId == null)
            {
                return;
            }

            string personId = ((FrogExtractorLibrary.Data.Users.Student)this.comboBox_student.SelectedItem).Id;
            foreach (string groupId in this.controlLessonsByGroupId.Keys)
            {
                // Each group's visibility change is a separate call on the dispatcher.
                this.Dispatcher.Invoke(new Action(() => 
                {
                    if (!this.groupIdsByStudentId.ContainsKey(personId) || !this.groupIdsByStudentId[personId].Contains(groupId))
                    {
                        foreach (Lesson lesson in this.controlLessonsByGroupId[groupId])
                        {
                            lesson.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        foreach (Lesson lesson in this.controlLessonsByGroupId[groupId])
                        {
                            lesson.Visibility = Visibility.Visible;
                        }
                    }
                }));
            }
        }

        /// <summary>
        /// Same lazy load as the student box, for teaching staff.
        /// </summary>
        private void comboBox_teacher_DropDownOpened(object sender, EventArgs e)
        {
            if (!this.comboBox_teacher.HasItems)
            {
                this.WorkerThread = new System.Threading.Thread(this.comboBox_teacher_Load);
                this.WorkerThread.Start();
            }
        }

        private void comboBox_teacher_Load()
        {
            try
            {
                this.statusWindow.Update("Please Wait...", "Loading Teachers");
                this.statusWindow.Show();
                this.SetUiState(false);
                this.Backend.TestsBasic.TestExtractStaffTeaching.ExecuteTest();
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.comboBox_teacher.ItemsSource = null;
                    if (this.Backend.TestsBasic.StaffTeaching != null)
                    {
                        // The box binds the collection directly, so its items are KeyValuePairs,
                        // and selection is read through SelectedValuePath "Value.Id" in the XAML.
                        this.comboBox_teacher.ItemsSource = this.Backend.TestsBasic.StaffTeaching;
                    }
                    this.comboBox_teacher.Items.Refresh();
                }));
            }
            catch (System.Threading.ThreadAbortException) { }
            finally
            {
                this.statusWindow.Hide();
                this.SetUiState(true);
            }   
        }

        /// <summary>
        /// Shows only lessons the selected teacher teaches. It walks every lesson control through
        /// the group index and shows a control only if it is in that teacher's list; a teacher with
        /// no list hides everything.
        /// </summary>
        private void comboBox_teacher_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.comboBox_teacher.SelectedValue == null || this.controlLessonsByTeacherId == null)
            {
                return;
            }
            // It is compared with the teacher id keys filled in BuildTimetableLessons.
            string personId = this.comboBox_teacher.SelectedValue.ToString();

            foreach (List<Lesson> lessons in this.controlLessonsByGroupId.Values)
            {
                this.Dispatcher.Invoke(new Action(() => 
                {
                    foreach (Lesson lesson in lessons)
                    {
                        if (!this.controlLessonsByTeacherId.ContainsKey(personId) || !this.controlLessonsByTeacherId[personId].Contains(lesson))
                        {
                            lesson.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            lesson.Visibility = Visibility.Visible;
                        }
                    }
                }));
            }
        }
    }
}
