/*
 * Shows a timetable period's name above its lesson controls and greys that name when the lesson
 * panel is short. A null period leaves the stored period null and the label as defined in markup.
 */
using FrogExtractorLibrary.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace VelmeRia.Controls.Timetable {
    /// <summary>
    /// Logica di interazione per Period.xaml
    /// </summary>

    public partial class Period : UserControl {

        private FrogExtractorLibrary.Data.Timetables.Period period;

        public Period(FrogExtractorLibrary.Data.Timetables.Period period) {
            InitializeComponent();

            if(period != null) {
                this.period = period;

                labelName.Content = this.period.Name;
            }
        }

        public void AddLesson(Lesson lesson) {
            stackPanelLessons.Children.Add(lesson);
        }

        /// <summary>
        /// Only height changes matter: below 36 units the label turns grey (160,160,160), and at 36
        /// or more it turns white; for example, the panel shrinking from 40 to 30 greys it.
        /// </summary>
        private void stackPanelLessons_SizeChanged(object sender, SizeChangedEventArgs e) {
            if(e.HeightChanged) {
                if(e.NewSize.Height < 36) {
                    labelName.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 160, 160, 160));
                }
                else {
                    labelName.Foreground = new SolidColorBrush(Color.FromArgb(0xFF, 255, 255, 255));
                }
            }
        }
    }

}
