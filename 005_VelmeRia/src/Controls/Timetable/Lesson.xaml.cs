/*
 * Wraps a timetable lesson, keeps the model object, and lists Room and Group controls in two
 * separate panels.
 */
using FrogExtractorLibrary.Data;
using System;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls.Timetable {
    /// <summary>
    /// Logica di interazione per Lesson.xaml
    /// </summary>

    public partial class Lesson : UserControl {

        private FrogExtractorLibrary.Data.Timetables.Lesson lesson;

        public Lesson(FrogExtractorLibrary.Data.Timetables.Lesson lesson) {
            InitializeComponent();
            this.lesson = lesson;
        }

        public void AddRoom(Room room) {
            stackPanelRoom.Children.Add(room);
        }

        public void AddGroup(Group group) {
            // Contains compares control references, so one Group control is added only once, but a
            // different control for the same teaching group still gets added.
            if(!stackPanelGroup.Children.Contains(group)) {
                stackPanelGroup.Children.Add(group);
            }
        }
    }

}
