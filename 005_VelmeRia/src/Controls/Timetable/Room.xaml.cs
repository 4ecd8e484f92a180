/*
 * Shows the name, code and description of the room passed to its constructor in three labels and
 * keeps the room object; the room must not be null.
 */
using FrogExtractorLibrary.Data;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls.Timetable {
    /// <summary>
    /// Logica di interazione per Room.xaml
    /// </summary>

    public partial class Room : UserControl {

        private FrogExtractorLibrary.Data.Room room;

        public Room(FrogExtractorLibrary.Data.Room room) {
            InitializeComponent();
            this.room = room;

            labelName.Content = this.room.Name;
            labelCode.Content = this.room.Code;
            labelDescription.Content = this.room.Description;
        }
    }

}
