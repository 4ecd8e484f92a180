/*
 * Builds a tree of parents, each listing the active students linked to them. A refresh click runs
 * BuildParentsTree on a worker thread. It loads active students, turns parent-child relationships
 * into a map from parent id to child ids, loads the parents, and builds one node per parent from
 * that map. Finally it binds the nodes as a sorted view on the UI thread. The status window and
 * the disabled refresh button cover the whole run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Globalization;
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.TreeNodes;

namespace VelmeRia.Controls.Diagnostic
{
    /// <summary>
    ///     Interaction logic for Parents.xaml
    /// </summary>
    public partial class Parents : DiagnosticsTab
    {
        /// <summary>
        /// These are the nodes bound to the tree. BuildNodes rebuilds them on each refresh, and
        /// _Initialise empties them.
        /// </summary>
        private List<ParentNode> parentNodes = new List<ParentNode>();
        /// <summary>
        /// Maps a parent id to the child ids from its relationships. It is filled by
        /// BuildRelationshipDictionary and read by BuildNodes.
        /// </summary>
        private Dictionary<string, List<string>> parentsStudentsLinks = new Dictionary<string, List<string>>();

        public Parents()
        {
            InitializeComponent();
        }

        protected override void _Initialise()
        {
            parentNodes.Clear();
            AddTreeToItemsSource();
        }

        protected override void _SetUiState(bool isEnabled)
        {
            button_refresh.IsEnabled = isEnabled;
        }

        #region --- Treenode and ListViewItem handling ---

        private void AddTreeToItemsSource()
        {
            if (Dispatcher.CheckAccess())
            {
                // The converter is called directly to wrap parentNodes in a sorted
                // ListCollectionView. This has to run after BuildNodes, because that method
                // empties and refills the list.
                treeView_parents.ItemsSource = (ListCollectionView)new UserNodeSortedListConverter().Convert(parentNodes, typeof(ListCollectionView), null, CultureInfo.CurrentCulture);
                //If we're on the UI thread, do it this way...
                treeView_parents.Items.Refresh();
            }
            else
            {
                Dispatcher.Invoke(new Action(() => AddTreeToItemsSource()));
            }
        }

        #endregion --- Treenode and ListViewItem handling ---

        #region --- Work ---

        private void button_refresh_Click(object sender, RoutedEventArgs e)
        {
            WorkerThread = new Thread(BuildParentsTree);
            WorkerThread.Start();
        }

        private void BuildParentsTree()
        {
            try
            {
                statusWindow.Update("Please Wait...", "Loading Parents Students Links");
                statusWindow.Show();

                SetUiState(false);

                BuildStudentDictionary();

                BuildRelationshipDictionary();

                // Links are built before parents are loaded, and both happen before BuildNodes,
                // which reads StudentsActive, Parents and the link map.
                BuildParentList();

                BuildNodes();

                AddTreeToItemsSource();
            }
            catch (ThreadAbortException)
            {
                //Ignore this.
            }
            finally
            {
                // This also runs after a failed or aborted load, so the status window is closed
                // and the button re-enabled either way.
                statusWindow.Hide();
                SetUiState(true);
            }
        }

        private void BuildStudentDictionary()
        {
            statusWindow.Update("Please Wait...", "Loading Students");
            Backend.TestsBasic.TestExtractStudentsActive.ExecuteTest();
        }

        private void BuildRelationshipDictionary()
        {
            // Cleared before the null check, so a missing relationship list leaves no links from
            // an earlier refresh.
            parentsStudentsLinks.Clear();

            statusWindow.Update("Please Wait...", "Loading Parents Students Links");
            Backend.TestsBasic.TestExtractParentsRelationships.ExecuteTest();

            statusWindow.Update("Please Wait...", "Creating Parents Students Dictionary");

            //Parents Students links
            if (Backend.TestsBasic.ParentRelationships == null)
            {
                return;
            }

            // Groups child ids by parent. For example, relationships (P1,S1), (P1,S2), (P2,S3)
            // give P1 → [S1, S2] and P2 → [S3].
            foreach (FrogExtractorLibrary.Data.Users.Relationships.Parents relationship in Backend.TestsBasic.ParentRelationships)
            {
                if (!parentsStudentsLinks.ContainsKey(relationship.ParentId))
                {
                    parentsStudentsLinks.Add(relationship.ParentId, new List<string>());
                }

                parentsStudentsLinks[relationship.ParentId].Add(relationship.ChildId);
            }
        }

        private void BuildParentList()
        {
            statusWindow.Update("Please Wait...", "Loading Parents");
            Backend.TestsBasic.TestExtractParents.ExecuteTest();
        }

        private void BuildNodes()
        {
            statusWindow.Update("Please Wait..", "Adding Nodes");

            parentNodes.Clear();

            // Without active students no parent is listed at all, because parentNodes was already
            // cleared above.
            if ((Backend.TestsBasic.StudentsActive == null) ||
                (Backend.TestsBasic.StudentsActive.Count == 0))
            {
                return;
            }

            if (Backend.TestsBasic.Parents == null)
            {
                return;
            }

            // Every parent gets a node, even one with no links, but only children found among the
            // active students become student nodes.
            foreach (Parent parent in Backend.TestsBasic.Parents.Values)
            {
                ParentNode parentNode = new ParentNode(parent);

                statusWindow.Describe(parentNode.Parent.Id);

                if (parentsStudentsLinks.ContainsKey(parentNode.Parent.Id))
                {
                    foreach (string studentId in parentsStudentsLinks[parentNode.Parent.Id])
                    {
                        statusWindow.Describe(parentNode.Parent.Id + " : " + studentId);

                        if (Backend.TestsBasic.StudentsActive.ContainsKey(studentId))
                        {
                            parentNode.StudentNodes.Add(new StudentNode(Backend.TestsBasic.StudentsActive[studentId]));
                        }
                    }
                }

                parentNodes.Add(parentNode);
            }
        }

        #endregion --- Work ---
    }
}
