/*
 * Holds the state the UI shares for one selected school. It keeps a controller obtained by
 * reflection, the basic and advanced diagnostic test sets for the current school, lookups built on
 * demand from the data those tests extract, and key-based locks over whether controls are visible
 * or enabled. SelectSchool rebuilds the tests, empties every cache and then raises
 * SchoolChangedEvent, so handlers see fresh tests and empty caches. Each Get method runs its
 * extraction test only when forced or when its cache is empty, and then groups the results by an
 * id. Test messages go through LogMessage to LogEvent, and control changes are moved onto the
 * control's dispatcher thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using FrogExtractorLibrary;
using FrogExtractorLibrary.Data.Attendance;
using FrogExtractorLibrary.Data.Gradesets;
using FrogExtractorLibrary.Diagnostics;
using FrogExtractorLibrary.Logs;
using FrogExtractorLibrary.Settings;
using FrogExtractorLibrary.TreeNodes;
using Grade = FrogExtractorLibrary.Data.Gradesets.Grade;

namespace VelmeRia
{
    public class Backend
    {
        #region Private Attributes

        /// <summary>
        /// The Controller subclass passed to the constructor; its Instance property supplies the
        /// controller.
        /// </summary>
        private Type type;
        private Controller controller;

        /// <summary>
        /// Both test sets stay null until SelectSchool runs, so the Get methods need a school
        /// selected first.
        /// </summary>
        private TestsBasic testsBasic;
        private TestsAdvanced testsAdvanced;

        private School currentSchool;

        /// <summary>
        /// For each control, the keys currently holding it hidden (or, in the next dictionary,
        /// disabled). A control is shown or enabled only while its list is empty, unless invert is
        /// passed.
        /// </summary>
        private Dictionary<Control, List<string>> controlVisibleLock = new Dictionary<Control, List<string>>();
        private Dictionary<Control, List<string>> controlDisableLock = new Dictionary<Control, List<string>>();

        /// <summary>
        /// Caches filled by the Get methods and emptied by ClearCachedData; an empty cache counts
        /// as not yet loaded.
        /// </summary>
        private Dictionary<string, List<FrogExtractorLibrary.Data.Gradesets.Grade>> gradesByGradesetHistoryId = new Dictionary<string, List<Grade>>();
        private Dictionary<string, List<FrogExtractorLibrary.Data.Gradesets.History>> gradesetHistoriesByGradesetId = new Dictionary<string, List<FrogExtractorLibrary.Data.Gradesets.History>>();
        private Dictionary<string, FrogExtractorLibrary.Data.Attendance.Summary> attendanceSummariesByStudentId = new Dictionary<string, Summary>();

        /// <summary>
        /// Tree built by GetGradesetNodes from the two grouping caches above.
        /// </summary>
        private List<GradesetNode> gradesetNodes = new List<GradesetNode>();

        #endregion

        #region Constructors

        /// <summary>
        /// Checks that type derives from Controller and has a property named Instance, and throws a
        /// plain Exception if either check fails. It then reads that property with a null target,
        /// that is as a static property, to get the controller.
        /// </summary>
        public Backend(Type type)
        {
            this.type = type;

            #region error checking

            if (!this.type.IsSubclassOf(typeof(Controller)))
            {
                throw new Exception("Type '" + this.type.Name +
                            "' is not a subclass of 'FrogExtractorLibrary.Controller'.");
            }

            PropertyInfo instance = this.type.GetProperty("Instance");

            if (instance == null)
            {
                throw new Exception("Type '" + this.type.Name +
                            "' does not contain 'Instance' property.");
            }

            #endregion

            controller = (Controller)instance.GetValue(null, null);
            
            
        }

        #endregion

        #region Properties

        public Controller Controller
        {
            get { return controller; }
        }

        public TestsBasic TestsBasic
        {
            get { return testsBasic; }
        }

        public TestsAdvanced TestsAdvanced
        {
            get { return testsAdvanced; }
        }

        public School CurrentSchool
        {
            get { return currentSchool; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// currentSchool is set before RefreshTests because the tests are built for CurrentSchool.
        /// </summary>
        public void SelectSchool(School school)
        {
            currentSchool = school;
            RefreshTests();
            ClearCachedData();

            NotifySchoolChanged();
        }

        /// <summary>
        /// Runs the grades extraction test and groups its GradesetGrades by GradesetHistoryId. For
        /// example, grades with history ids h1, h1 and h2 give two keys, holding two grades and one
        /// grade. The cached dictionary itself is returned, so every caller shares it.
        /// </summary>
        public Dictionary<string, List<FrogExtractorLibrary.Data.Gradesets.Grade>> GetGradesByGradesetHistoryId(bool forceRefresh)
        {
            if (forceRefresh || gradesByGradesetHistoryId.Count == 0)
            {
                TestsBasic.TestExtractGradesetGrades.ExecuteTest();
                
                gradesByGradesetHistoryId.Clear();
                // If the test yields null, the cache stays empty and a new empty dictionary is
                // returned, so the next call runs the test again.
                if (TestsBasic.GradesetGrades == null)
                {
                    return new Dictionary<string, List<Grade>>();
                }

                foreach (Grade grade in TestsBasic.GradesetGrades)
                {
                    if (!gradesByGradesetHistoryId.ContainsKey(grade.GradesetHistoryId))
                    {
                        gradesByGradesetHistoryId.Add(grade.GradesetHistoryId, new List<Grade>());
                    }

                    gradesByGradesetHistoryId[grade.GradesetHistoryId].Add(grade);
                }
            }

            return gradesByGradesetHistoryId;
        }

        /// <summary>
        /// Follows the same pattern as the grades method, grouping the values of GradesetHistory by
        /// GradesetId.
        /// </summary>
        public Dictionary<string, List<FrogExtractorLibrary.Data.Gradesets.History>> GetGradesetHistoriesByGradesetId(bool forceRefresh)
        {
            if (forceRefresh ||
                gradesetHistoriesByGradesetId.Count == 0)
            {
               TestsBasic.TestExtractGradesetHistory.ExecuteTest();
                
                gradesetHistoriesByGradesetId.Clear();
                if (TestsBasic.GradesetHistory == null)
                {
                    return new Dictionary<string, List<FrogExtractorLibrary.Data.Gradesets.History>>();
                }

                foreach (FrogExtractorLibrary.Data.Gradesets.History history in TestsBasic.GradesetHistory.Values)
                {
                    if (!gradesetHistoriesByGradesetId.ContainsKey(history.GradesetId))
                    {
                        gradesetHistoriesByGradesetId.Add(history.GradesetId, new List<FrogExtractorLibrary.Data.Gradesets.History>());
                    }

                    gradesetHistoriesByGradesetId[history.GradesetId].Add(history);
                }
            }

            return gradesetHistoriesByGradesetId;
        }

        /// <summary>
        /// Builds one GradesetNode per gradeset, attaching HistoryNodes from
        /// gradesetHistoriesByGradesetId and GradeNodes from gradesByGradesetHistoryId. Those
        /// caches are read as they are and not refreshed here, so GetGradesetHistoriesByGradesetId
        /// and GetGradesByGradesetHistoryId must run first, or the nodes come out without histories
        /// or grades.
        /// </summary>
        public List<GradesetNode> GetGradesetNodes(bool forceRefresh)
        {
            if (forceRefresh || gradesetNodes.Count == 0)
            {
                TestsBasic.TestExtractGradesetGradesets.ExecuteTest();

                gradesetNodes.Clear();
                if (TestsBasic.GradesetGradesets == null)
                {
                    return new List<GradesetNode>();
                }

                foreach (FrogExtractorLibrary.Data.Gradeset gradeset in TestsBasic.GradesetGradesets.Values)
                {
                    GradesetNode gradesetNode = new GradesetNode(gradeset);

                    // A gradeset with no histories, or a history with no grades, still gets its
                    // node, just with an empty child list.
                    if (gradesetHistoriesByGradesetId.ContainsKey(gradeset.Id))
                    {
                        foreach (FrogExtractorLibrary.Data.Gradesets.History history in gradesetHistoriesByGradesetId[gradeset.Id])
                        {
                            HistoryNode historyNode = new HistoryNode(history);

                            if (gradesByGradesetHistoryId.ContainsKey(history.Id))
                            {
                                foreach (Grade grade in gradesByGradesetHistoryId[history.Id])
                                {
                                    historyNode.GradeNodes.Add(new GradeNode(grade));
                                }
                            }

                            gradesetNode.HistoryNodes.Add(historyNode);
                        }
                    }


                    gradesetNodes.Add(gradesetNode);
                }
            }

            return gradesetNodes;
        }

        /// <summary>
        /// Indexes summaries by StudentId, one summary per student; Dictionary.Add throws if two
        /// summaries share a StudentId.
        /// </summary>
        public Dictionary<string, FrogExtractorLibrary.Data.Attendance.Summary> GetAttendanceSummariesByStudentId(bool forceRefresh)
        {
            if (forceRefresh || attendanceSummariesByStudentId.Count == 0)
            {
                TestsBasic.TestExtractAttendanceSummaries.ExecuteTest();

                attendanceSummariesByStudentId.Clear();
                if (TestsBasic.AttendanceSummaries == null)
                {
                    return new Dictionary<string, Summary>();
                }

                foreach (Summary summary in TestsBasic.AttendanceSummaries)
                {
                    attendanceSummariesByStudentId.Add(summary.StudentId, summary);
                }
            }

            return attendanceSummariesByStudentId;
        }

        /// <summary>
        /// Shorthand for the overload below with invert set to false.
        /// </summary>
        public void ControlIsVisibleLock(Control control, bool isVisible, string key)
        {
            ControlIsVisibleLock(control, isVisible, key, false);
        }

        /// <summary>
        /// isVisible false adds key to the control's hold list and true removes it; adding or
        /// removing the same key twice changes nothing more. Example: keys A and B hide a control;
        /// releasing A leaves B, so the control stays hidden until B is released too. With invert
        /// the meaning flips, and the control shows only while some key is held.
        /// </summary>
        public void ControlIsVisibleLock(Control control, bool isVisible, string key, bool invert)
        {
            if (!controlVisibleLock.ContainsKey(control))
            {
                controlVisibleLock.Add(control, new List<string>());
            }

            if (isVisible)
            {
                if (controlVisibleLock[control].Contains(key))
                {
                    controlVisibleLock[control].Remove(key);
                }
            }
            else
            {
                if (!controlVisibleLock[control].Contains(key))
                {
                    controlVisibleLock[control].Add(key);
                }
            }

            if (invert)
            {
                ControlIsVisibleSet(control, controlVisibleLock[control].Count > 0);
            }
            else
            {
                ControlIsVisibleSet(control, !(controlVisibleLock[control].Count > 0));
            }
        }

        /// <summary>
        /// Sets Visibility directly when called on the control's dispatcher thread; otherwise it
        /// calls itself again on that thread and waits. False maps to Hidden, which keeps the
        /// control's layout space, not to Collapsed.
        /// </summary>
        public void ControlIsVisibleSet(Control control, bool isVisible)
        {
            if (control.Dispatcher.CheckAccess())
            {
                control.Visibility = isVisible ? Visibility.Visible : Visibility.Hidden;
            }
            else
            {
                control.Dispatcher.Invoke(
                    new Action(
                        delegate
                        {
                            ControlIsVisibleSet(control, isVisible);
                        }));
            }
        }

        public void ControlIsEnabledLock(Control control, bool isEnabled, string key)
        {
            ControlIsEnabledLock(control, isEnabled, key, false);
        }

        /// <summary>
        /// Works like ControlIsVisibleLock but on IsEnabled, with separate key lists, so a key used
        /// for visibility has no effect on enablement.
        /// </summary>
        public void ControlIsEnabledLock(Control control, bool isEnabled, string key, bool invert)
        {
            if (!controlDisableLock.ContainsKey(control))
            {
                controlDisableLock.Add(control, new List<string>());
            }

            if (isEnabled)
            {
                if (controlDisableLock[control].Contains(key))
                {
                    controlDisableLock[control].Remove(key);
                }
            }
            else
            {
                if (!controlDisableLock[control].Contains(key))
                {
                    controlDisableLock[control].Add(key);
                }
            }

            if (invert)
            {
                ControlIsEnabledSet(control, controlDisableLock[control].Count > 0);
            }
            else
            {
                ControlIsEnabledSet(control, !(controlDisableLock[control].Count > 0));
            }
        }

        /// <summary>
        /// Called by DiagnosticsTab.SetUiState so listeners learn that a tab's enabled state
        /// changed.
        /// </summary>
        public void NotifyUiDiagnosticsStateChanged(object sender, bool isEnabled)
        {
            if (UiDiagnosticsStateChanged != null)
            {
                UiDiagnosticsStateChanged.Invoke(sender, new DiagnosticsTabUiStateChangedEventArgs(isEnabled));
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Moves to the dispatcher thread in the same way as ControlIsVisibleSet.
        /// </summary>
        private void ControlIsEnabledSet(Control control, bool isEnabled)
        {
            if (control.Dispatcher.CheckAccess())
            {
                control.IsEnabled = isEnabled;
            }
            else
            {
                control.Dispatcher.Invoke(
                    new Action(
                        delegate
                        {
                            ControlIsEnabledSet(control, isEnabled);
                        }));
            }
        }

        /// <summary>
        /// Emptying these makes each Get method reload on its next call.
        /// </summary>
        private void ClearCachedData()
        {
            gradesByGradesetHistoryId.Clear();
            gradesetHistoriesByGradesetId.Clear();
            gradesetNodes.Clear();
            attendanceSummariesByStudentId.Clear();
        }

        #endregion

        #region Event Methods

        #region LogEvent

        /// <summary>
        /// Carries the log messages of both test sets, passed on by LogMessage.
        /// </summary>
        public event LogsGateway.LogMessageEventHandler LogEvent;

        #endregion

        #region DiagnosticsTabUiStateChanged

        public event DiagnosticsTabUiStateChangedEventHandler UiDiagnosticsStateChanged;

        #endregion

        #region SchoolChanged

        public event EventHandler SchoolChangedEvent;

        private void NotifySchoolChanged()
        {
            if (SchoolChangedEvent != null)
            {
                SchoolChangedEvent.Invoke(this, new EventArgs());
            }
        }

        #endregion

        #endregion

        #region Wrappers

        /// <summary>
        /// Builds the basic tests for CurrentSchool and then the advanced tests, which are given
        /// the basic set. All five test events of each set are wired to LogMessage.
        /// </summary>
        private void RefreshTests()
        {
            TestsBasic testsB = Controller.Diagnostics().Tests().Basic().Tests(CurrentSchool);

            testsB.TestStarting += LogMessage;
            testsB.TestMessage += LogMessage;
            testsB.TestCompleted += LogMessage;


            testsB.TestSuccess += LogMessage;
            testsB.TestFailed += LogMessage;

            testsBasic = testsB;

            TestsAdvanced testsA = Controller.Diagnostics().Tests().Advanced().Tests(CurrentSchool, testsB);


            testsA.TestStarting += LogMessage;
            testsA.TestMessage += LogMessage;
            testsA.TestCompleted += LogMessage;


            testsA.TestSuccess += LogMessage;
            testsA.TestFailed += LogMessage;

            testsAdvanced = testsA;
        }

        /// <summary>
        /// Has the signature the test events expect; it does nothing when LogEvent has no handlers.
        /// </summary>
        public void LogMessage(School school, LogType type, string message)
        {
            if (LogEvent != null)
            {
                LogEvent.Invoke(school, type, message);
            }
        }

        public bool TestConnectionCurrentSchool()
        {
            return TestConnectionSchool(CurrentSchool);
        }

        /// <summary>
        /// Asks the controller directly; it needs no selected school and touches no cache.
        /// </summary>
        public bool TestConnectionSchool(School school)
        {
            return Controller.ConnectionTest(school);
        }

        #endregion

    }
}
