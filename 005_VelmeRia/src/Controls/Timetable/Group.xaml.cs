/*
 * Shows the name of the Teaching group passed to its constructor and keeps the group; a null group
 * throws when its Name is read.
 */
using FrogExtractorLibrary.Data.Groups;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls.Timetable {
    /// <summary>
    /// Logica di interazione per Group.xaml
    /// </summary>

    public partial class Group : UserControl {

        private Teaching teachingGroup;

        public Group(Teaching teachingGroup) {
            InitializeComponent();
            this.teachingGroup = teachingGroup;

            labelName.Content = this.teachingGroup.Name;
        }

    }

}
