/*
 * Loads gradeset data on a worker thread and shows it as a sorted tree. A refresh click starts
 * BuildGradesetsTree. While it runs, the status window stays open and the refresh button is
 * disabled. It fetches histories, then grades, then gradeset nodes from Backend, and passes the
 * nodes to AddTreeToItemsSource, which switches to the UI thread before touching the tree view.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System;
using System.Globalization;
using System.Windows.Data;
using FrogExtractorLibrary.Extractors;
using FrogExtractorLibrary.Logs;
using FrogExtractorLibrary.TreeNodes;
using FrogExtractorLibrary.Data;

namespace VelmeRia.Controls.Diagnostic
{
    /// <summary>
    ///     Interaction logic for Gradesets.xaml
    /// </summary>
    public partial class Gradesets : DiagnosticsTab
    {
        public Gradesets()
        {
            InitializeComponent();
        }

        protected override void _SetUiState(bool isEnabled)
        {
            button_refresh.IsEnabled = isEnabled;
        }

        #region --- Treenode and ListViewItem handling ---

        /// <summary>
        ///     Sets the nodes as the tree's items source on the UI thread
        /// </summary>
        /// <param name="nodes">nodes to add</param>
        private void AddTreeToItemsSource(List<GradesetNode> nodes)
        {
            // This is called from the worker thread, so the tree view is only touched on its own
            // dispatcher. Invoke is synchronous, so the worker waits until the tree is set before
            // its finally block hides the status window.
            if (treeView_gradesets.Dispatcher.CheckAccess())
            {
                // The converter is called directly to wrap the node list in a sorted
                // ListCollectionView, and Refresh then redraws the items.
                treeView_gradesets.ItemsSource = (ListCollectionView)new GradesetNodeSortedListConverter().Convert(nodes, typeof(ListCollectionView), null, CultureInfo.CurrentCulture);

                treeView_gradesets.Items.Refresh();
            }
            else
            {
                treeView_gradesets.Dispatcher.Invoke(new Action(()
                    =>
                    { AddTreeToItemsSource(nodes); }));
            }
        }

        #endregion --- Treenode and ListViewItem handling ---

        #region --- Work ---

        private void button_refresh_Click(object sender, EventArgs e)
        {
            WorkerThread = new Thread(BuildGradesetsTree);
            WorkerThread.Start();
        }

        private void BuildGradesetsTree()
        {
            try
            {
                statusWindow.Update("Please Wait...", "Loading Gradesets Data");
                statusWindow.Show();

                SetUiState(false);

                statusWindow.Update("Please Wait...", "Loading Histories");
                Backend.GetGradesetHistoriesByGradesetId(true);

                statusWindow.Update("Please Wait...", "Loading Grades");
                Backend.GetGradesByGradesetHistoryId(true);

                statusWindow.Update("Please Wait...", "Loading Gradesets");
                AddTreeToItemsSource(Backend.GetGradesetNodes(true));
            }
            catch (ThreadAbortException)
            {
                //Ignore this.
            }
            finally
            {
                // This also runs after a failed or aborted load, so the status window is closed
                // and the button re-enabled in those cases too.
                statusWindow.Hide();
                SetUiState(true);
            }
        }

        #endregion --- Work ---
    }
}
