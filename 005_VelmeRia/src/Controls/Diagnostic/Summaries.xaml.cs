/*
 * Lists every student together with their attendance summary where one exists. A refresh click
 * starts LoadSummaries on a worker thread. It fetches summaries keyed by student Id from Backend,
 * runs the all-students extract, and wraps each student of every group in a UserNode, attaching a
 * SummaryNode when the Id matches. Summaries must be loaded before the students are processed,
 * because matching only reads the studentSummaries field. The node list is then bound to the grid
 * on the UI thread while the status window shows and the controls are disabled.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Attendance;
using FrogExtractorLibrary.TreeNodes;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace VelmeRia.Controls.Diagnostic
{
    public partial class Summaries : DiagnosticsTab
    {
        private List<UserNode> studentNodes = new List<UserNode>();
        /// <summary>
        /// Replaced as a whole by LoadStudentSummaries on each load rather than filled in place.
        /// </summary>
        private Dictionary<string, Summary> studentSummaries = new Dictionary<string, Summary>();

        public Summaries()
        {
            this.InitializeComponent();
        }

        protected override void _SetUiState(bool isEnabled)
        {
            button_refresh.IsEnabled = isEnabled;
            data_grid_summaries.IsEnabled = isEnabled;
        }

        private void AddDataToItemsSource()
        {
            if (this.Dispatcher.CheckAccess())
            {
                // The same list instance is bound on every load because studentNodes is cleared,
                // not replaced. Items.Refresh makes the grid read its items again.
                data_grid_summaries.ItemsSource = studentNodes;
                data_grid_summaries.Items.Refresh();
            }
            else
            {
                this.Dispatcher.Invoke(() => { AddDataToItemsSource(); });
            }
        }

        private void button_refresh_Click(object sender, EventArgs e)
        {
            WorkerThread = new Thread(LoadSummaries);
            WorkerThread.Start();
        }

        private void LoadSummaries()
        {
            try
            {
                statusWindow.Update("Please Wait...", "Loading Summaries");
                statusWindow.Show();
                SetUiState(false);

                studentSummaries.Clear();
                studentNodes.Clear();

                // Summaries come first because AddUsersToDictionaryWithSummary only looks students
                // up in the dictionary this call assigns.
                LoadStudentSummaries();
                LoadStudents();
                AddDataToItemsSource();
            }
            catch (System.Threading.ThreadAbortException)
            {
                // An aborted worker thread ends quietly, and the finally block restores the status
                // window and controls.
                return;
            }
            finally
            {
                statusWindow.Hide();
                SetUiState(true);
            }
        }

        /// <summary>
        /// A student with no summary still gets a node with SummaryNode null. A student found in
        /// two groups gets one node per group.
        /// </summary>
        private void AddUsersToDictionaryWithSummary(List<User> source, List<UserNode> target, Dictionary<string, Summary> summaries)
        {
            foreach (User user in source)
            {
                statusWindow.Describe(user.Id);

                var userNode = new UserNode(user);
                if (summaries.ContainsKey(user.Id))
                {
                    userNode.SummaryNode = new SummaryNode(summaries[user.Id]);
                }

                target.Add(userNode);
            }
        }

        private void LoadStudents()
        {
            statusWindow.Update("Please Wait...", "Loading Students");
            Backend.TestsBasic.TestExtractStudentsAll.ExecuteTest();

            // Each student group is skipped when its dictionary is null, and the nodes are
            // appended in group order.
            statusWindow.Update("Please Wait...", "Matching Students to Summaries"); if (Backend.TestsBasic.StudentsActive != null) AddUsersToDictionaryWithSummary(Backend.TestsBasic.StudentsActive.Values.Cast<User>().ToList(), studentNodes, studentSummaries);
            if (Backend.TestsBasic.StudentsDualReg != null) AddUsersToDictionaryWithSummary(Backend.TestsBasic.StudentsDualReg.Values.Cast<User>().ToList(), studentNodes, studentSummaries);
            if (Backend.TestsBasic.StudentsGuest != null) AddUsersToDictionaryWithSummary(Backend.TestsBasic.StudentsGuest.Values.Cast<User>().ToList(), studentNodes, studentSummaries);
            if (Backend.TestsBasic.StudentsLeavers != null) AddUsersToDictionaryWithSummary(Backend.TestsBasic.StudentsLeavers.Values.Cast<User>().ToList(), studentNodes, studentSummaries);
            if (Backend.TestsBasic.StudentsPre != null) AddUsersToDictionaryWithSummary(Backend.TestsBasic.StudentsPre.Values.Cast<User>().ToList(), studentNodes, studentSummaries);
        }

        private void LoadStudentSummaries()
        {
            statusWindow.Update("Please Wait...", "Loading Student Summaries");
            // The dictionary returned by Backend replaces the field, and user Ids are looked up in
            // it.
            studentSummaries = Backend.GetAttendanceSummariesByStudentId(true);
        }
    }
}
