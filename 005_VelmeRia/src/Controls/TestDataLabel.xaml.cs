/*
 * A user control whose constructor shows the given string as its title label's content.
 */
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls {
    /// <summary>
    /// Logica di interazione per TestDataLabel.xaml
    /// </summary>
    public partial class TestDataLabel : UserControl {

        private string title = string.Empty;

        public TestDataLabel(string title) {

            InitializeComponent();
            lbl_title.Content = title;

        }

    }

}
