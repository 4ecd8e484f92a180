/*
 * Builds a tree of groups with one branch per GroupType value, each listing its groups and the
 * active students in them. Initialise creates an empty type node and an empty link dictionary for
 * every enum value and binds the type nodes to the tree. A refresh click runs BuildGroupsTree on a
 * worker thread. It loads active students, turns each type's memberships into group-to-student
 * links, rebuilds the group nodes from those links, and finally rebinds the tree on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using FrogExtractorLibrary.Diagnostics;
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.TreeNodes;
using FrogExtractorLibrary.Data.Groups;

namespace VelmeRia.Controls.Diagnostic
{
    /// <summary>
    ///     Interaction logic for Groups.xaml
    /// </summary>
    public partial class Groups : DiagnosticsTab
    {
        /// <summary>
        /// Holds one type node per GroupType, created by _Initialise. The tree shows this
        /// dictionary's Values, so BuildNodes edits these nodes in place rather than replacing
        /// them.
        /// </summary>
        private Dictionary<GroupType, GroupTypeNode> groupTypeNodes = new Dictionary<GroupType, GroupTypeNode>();
        /// <summary>
        /// For each group type, maps a group id to the user ids of its members as read from the
        /// membership lists. BuildNodes looks group ids up here.
        /// </summary>
        private Dictionary<GroupType, Dictionary<string, List<string>>> groupTypeStudentLinks = new Dictionary<GroupType, Dictionary<string, List<string>>>();

        public Groups()
        {
            InitializeComponent();
        }

        protected override void _Initialise()
        {
            // Both dictionaries are emptied before being refilled, so calling _Initialise again
            // does not throw on duplicate keys from Add.
            groupTypeNodes.Clear();
            groupTypeStudentLinks.Clear();

            foreach (GroupType groupType in Enum.GetValues(typeof(GroupType)))
            {
                groupTypeNodes.Add(groupType, new GroupTypeNode(groupType.ToString()));
                groupTypeStudentLinks.Add(groupType, new Dictionary<string, List<string>>());
            }

            AddTreeToItemsSource();
        }

        protected override void _SetUiState(bool isEnabled)
        {
            button_refresh.IsEnabled = isEnabled;
        }

        #region --- Treenode and ListViewItem handling ---

        private void AddTreeToItemsSource()
        {
            if (treeView_groups.Dispatcher.CheckAccess())
            {
                treeView_groups.ItemsSource = groupTypeNodes.Values;
                treeView_groups.Items.Refresh();
            }
            else
            {
                treeView_groups.Dispatcher.Invoke(new Action(() => AddTreeToItemsSource()));
            }
        }

        #endregion --- Treenode and ListViewItem handling ---

        #region --- Work ---

        private void button_refresh_Click(object sender, RoutedEventArgs e)
        {
            WorkerThread = new Thread(BuildGroupsTree);
            WorkerThread.Start();
        }

        private void BuildGroupsTree()
        {
            try
            {
                statusWindow.Update("Please Wait...", "Loading Groups Links");
                statusWindow.Show();

                SetUiState(false);

                // The order matters. BuildNodes reads the links made by BuildMembershipDictionary
                // and checks ids against the active students loaded here, so both must run first.
                BuildStudentDictionary();

                BuildMembershipDictionary();

                BuildNodes();

                // Rebinds the tree to the type nodes after their groups were changed on this
                // worker thread.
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

        private void BuildMembershipDictionary()
        {
            BuildMembershipDictionary(GroupType.House, Backend.TestsBasic.TestExtractGroupMembersHouse, Backend.TestsBasic.GroupmembersHouse);
            BuildMembershipDictionary(GroupType.Other, Backend.TestsBasic.TestExtractGroupMembersOther, Backend.TestsBasic.GroupmembersOther);
            BuildMembershipDictionary(GroupType.Registration, Backend.TestsBasic.TestExtractGroupMembersRegistration, Backend.TestsBasic.GroupmembersRegistration);
            BuildMembershipDictionary(GroupType.Teaching, Backend.TestsBasic.TestExtractGroupMembersTeaching, Backend.TestsBasic.GroupmembersTeaching);
            BuildMembershipDictionary(GroupType.Year, Backend.TestsBasic.TestExtractGroupMembersYear, Backend.TestsBasic.GroupmembersYear);
        }

        /// <summary>
        /// Runs the extraction test, then groups the memberships by group id. For example,
        /// memberships (G1,U1), (G1,U2), (G2,U1) give G1 → [U1, U2] and G2 → [U1]. A null list
        /// leaves the type's links empty, and a repeated pair adds the user id twice.
        /// </summary>
        private void BuildMembershipDictionary<T>(GroupType groupType, TestComponent test, List<T> memberships) where T : Member
        {
            statusWindow.Update("Please Wait...", "Loading Groups Students Links - " + groupType.ToString());
            test.ExecuteTest();

            statusWindow.Update("Please Wait...", "Creating Groups Students Dictionary - " + groupType.ToString());

            // Cleared on each run so links from an earlier refresh do not carry over.
            groupTypeStudentLinks[groupType].Clear();

            if (memberships != null)
            {
                foreach (T membership in memberships)
                {
                    Member link = membership;

                    if (!groupTypeStudentLinks[groupType].ContainsKey(link.GroupId))
                    {
                        groupTypeStudentLinks[groupType].Add(link.GroupId, new List<string>());
                    }

                    groupTypeStudentLinks[groupType][link.GroupId].Add(link.UserId);
                }
            }
        }

        private void BuildNodes()
        {
            statusWindow.Update("Please Wait...", "Adding Nodes");

            BuildNodes(GroupType.House, Backend.TestsBasic.TestExtractGroupHouse, Backend.TestsBasic.GroupsHouse.Values.Cast<Group>());
            BuildNodes(GroupType.Other, Backend.TestsBasic.TestExtractGroupOther, Backend.TestsBasic.GroupsOther.Values.Cast<Group>());
            BuildNodes(GroupType.Registration, Backend.TestsBasic.TestExtractGroupRegistration, Backend.TestsBasic.GroupsRegistration.Values.Cast<Group>());
            BuildNodes(GroupType.Teaching, Backend.TestsBasic.TestExtractGroupTeaching, Backend.TestsBasic.GroupsTeaching.Values.Cast<Group>());
            BuildNodes(GroupType.Year, Backend.TestsBasic.TestExtractGroupYear, Backend.TestsBasic.GroupsYear.Values.Cast<Group>());
        }

        /// <summary>
        /// groups is a live view of the dictionary that the test fills in place, so the groups
        /// are read after ExecuteTest, and a first Refresh lists them.
        /// </summary>
        private void BuildNodes<T>(GroupType groupType, TestComponent test, IEnumerable<T> groups) where T : Group
        {
            statusWindow.Describe(groupType.ToString());
            test.ExecuteTest();

            // The type node's groups are cleared before the null check, so a null group collection
            // leaves that branch empty instead of showing stale groups.
            groupTypeNodes[groupType].GroupNodes.Clear();

            if (groups == null)
            {
                return;
            }

            foreach (T group in groups)
            {
                GroupNode groupNode = new GroupNode(group);

                // Students are linked only when active students were loaded. Otherwise each group
                // is still added, but with no student nodes.
                if ((Backend.TestsBasic.StudentsActive != null) && (Backend.TestsBasic.StudentsActive.Count > 0))
                {
                    statusWindow.Describe(groupType + " : " + groupNode.Group.Name);

                    if (groupTypeStudentLinks[groupType].ContainsKey(groupNode.Group.Id))
                    {
                        foreach (string studentId in groupTypeStudentLinks[groupType][groupNode.Group.Id])
                        {
                            statusWindow.Describe(groupType + " : " + groupNode.Group.Name + " : " + studentId);

                            // Member ids not found in StudentsActive are skipped, so only users
                            // present there appear under the group.
                            if (Backend.TestsBasic.StudentsActive.ContainsKey(studentId))
                            {
                                groupNode.StudentNodes.Add(new StudentNode(Backend.TestsBasic.StudentsActive[studentId]));
                            }
                        }
                    }
                }

                groupTypeNodes[groupType].GroupNodes.Add(groupNode);
            }
        }

        #endregion --- Work ---
    }
}
