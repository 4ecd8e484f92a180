/*
 * Window that shows the given content in its text box, with the caption as the window title.
 */
using System.Windows;

namespace VelmeRia
{
    /// <summary>
    /// Interaction logic for TextBoxWindow.xaml
    /// </summary>
    public partial class TextBoxWindow : Window
    {
        public TextBoxWindow(string caption, string content)
        {
            InitializeComponent();

            Title = caption;
            textBox_main.Text = content;
        }
    }
}
