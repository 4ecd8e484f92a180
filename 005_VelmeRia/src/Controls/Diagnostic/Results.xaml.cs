/*
 * Builds a tree of assessment aspects, each holding the latest results recorded against it, and
 * links each result to its active student where one matches. A refresh click runs BuildResults on
 * a worker thread. It runs the student, result and aspect extracts, groups the results by aspect
 * Id, and then goes through the aspects to make AspectNodes with ResultNodes under them. The
 * grouped results and the node list are fields shared by these steps, so the steps must run in
 * that order. The finished nodes are passed through AspectNodeSortedListConverter and bound to the
 * tree on the UI thread.
 */
using FrogExtractorLibrary.Data.Assessment;
using FrogExtractorLibrary.TreeNodes;

using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls.Diagnostic
{
    public partial class Results : DiagnosticsTab
    {
        private List<AspectNode> aspectNodes = new List<AspectNode>();
        /// <summary>
        /// Lets BuildNodes find an aspect's results with one lookup instead of scanning every
        /// result for each aspect.
        /// </summary>
        private Dictionary<string, List<Result>> resultsByAspectId = new Dictionary<string, List<Result>>();

        public Results()
        {
            this.InitializeComponent();

            // The start date is seven days before today and the end date is today. Both pickers
            // therefore begin with a value.
            datePicker_startDate.SelectedDate = DateTime.Today.AddDays(-7);
            datePicker_endDate.SelectedDate = DateTime.Today;
        }

        protected override void _Initialise()
        {
        }

        protected override void _SetUiState(bool isEnabled)
        {
            button_refresh.IsEnabled = isEnabled;
        }

        private void button_refresh_Click(object sender, RoutedEventArgs e)
        {
            WorkerThread = new Thread(BuildResults);
            WorkerThread.Start();
        }

        private void AddTreeToItemsSource()
        {
            if (this.Dispatcher.CheckAccess())
            {
                // The converter's return value is cast directly to ListCollectionView, so the
                // converter must return that type.
                treeView_results.ItemsSource = (System.Windows.Data.ListCollectionView)new AspectNodeSortedListConverter().Convert(aspectNodes, typeof(System.Windows.Data.ListCollectionView), null, System.Globalization.CultureInfo.CurrentCulture);
                treeView_results.Items.Refresh();
            }
            else
            {
                this.Dispatcher.Invoke(() => { AddTreeToItemsSource(); });
            }
        }

        private void BuildResults()
        {
            try
            {
                statusWindow.Update("Please Wait...", "Loading Results");
                statusWindow.Show();
                SetUiState(false);
                BuildStudentsDictionary();
                BuildResultDictionary();
                BuildAspectDictionary();
                BuildNodes();
                AddTreeToItemsSource();
            }
            catch (System.Threading.ThreadAbortException)
            {
                return;
            }
            finally
            {
                statusWindow.Hide();
                SetUiState(true);
            }
        }

        private DateTime GetSelectedDate(DatePicker picker)
        {
            // When called from another thread, the method calls itself on the picker's dispatcher
            // and unboxes the DateTime it returns. SelectedDate.Value throws if the user has
            // cleared the picker.
            if (picker.Dispatcher.CheckAccess())
            {
                return picker.SelectedDate.Value;
            }
            else
            {
                return (DateTime)picker.Dispatcher.Invoke(new DateTimePickerDelegate(GetSelectedDate), picker);
            }
        }

        private void BuildResultDictionary()
        {
            statusWindow.Update("Please Wait...", "Loading Results");
            Backend.TestsBasic.TestExtractAssessmentResultsLatest.ExecuteTest();
            // Cleared after the extract runs, so a null result set leaves no groups from the
            // previous refresh.
            resultsByAspectId.Clear();

            statusWindow.Update("Please Wait...", "Loading Results Dictionary");
            if (Backend.TestsBasic.AssessmentResultsLatest == null)
            {
                return;
            }

            foreach (Result result in Backend.TestsBasic.AssessmentResultsLatest)
            {
                statusWindow.Describe("Adding: " + result.AspectId);

                // The first result for an Id creates its list and later ones are appended in
                // extract order. For example, three results for one aspect end up as one list of
                // three.
                if (!resultsByAspectId.ContainsKey(result.AspectId))
                {
                    resultsByAspectId.Add(result.AspectId, new List<Result>());
                }

                resultsByAspectId[result.AspectId].Add(result);
            }
        }

        private void BuildAspectDictionary()
        {
            statusWindow.Update("Please Wait...", "Loading Aspects Dictionary");

            Backend.TestsBasic.TestExtractAssessmentAspects.ExecuteTest();
        }

        private void BuildStudentsDictionary()
        {
            statusWindow.Update("Please Wait...", "Loading Students Dictionary");

            Backend.TestsBasic.TestExtractStudentsActive.ExecuteTest();
        }

        private void BuildNodes()
        {
            statusWindow.Update("Please Wait...", "Adding Nodes");

            Backend.TestsBasic.TestExtractStudentsActive.ExecuteTest();

            // The list is reused across refreshes, so it is emptied before being rebuilt.
            aspectNodes.Clear();

            // No aspects gives an empty tree. Results whose AspectId matches no aspect are never
            // shown.
            if (Backend.TestsBasic.AssessmentAspects == null)
            {
                return;
            }

            foreach (Aspect aspect in Backend.TestsBasic.AssessmentAspects.Values)
            {
                AspectNode aspectNode = new AspectNode(aspect);

                if (resultsByAspectId.ContainsKey(aspectNode.Aspect.Id))
                {
                    foreach (Result result in resultsByAspectId[aspectNode.Aspect.Id])
                    {
                        ResultNode resultNode = new ResultNode(result);

                        // A result whose StudentId is not an active student keeps a null
                        // StudentNode but still appears under its aspect.
                        if (Backend.TestsBasic.StudentsActive.ContainsKey(resultNode.Result.StudentId))
                        {
                            resultNode.StudentNode = new StudentNode(Backend.TestsBasic.StudentsActive[resultNode.Result.StudentId]);
                        }

                        aspectNode.ResultNodes.Add(resultNode);
                    }
                }

                aspectNodes.Add(aspectNode);
            }
        }
    }
}
