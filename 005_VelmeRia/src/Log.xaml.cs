/*
 * Log window that accepts text from any thread and scrolls to the newest line. Closing only hides
 * it and keeps its text, unless RealClose has been set to true first.
 */
using System.ComponentModel;
using System.Windows;

namespace VelmeRia
{
    /// <summary>
    /// Interaction logic for Log.xaml
    /// </summary>
    public partial class Log : Window
    {
        public Log()
        {
            InitializeComponent();
            RealClose = false;
        }

        public bool RealClose { get; set; }

        /// <summary>
        /// Append text to textbox. Handles Dispatcher.
        /// </summary>
        /// <param name="text">Text to append</param>
        public void AppendText(string text)
        {
            if (this.Dispatcher.CheckAccess())
            {
                textBox_display.AppendText(text);
                textBox_display.ScrollToEnd();
            }
            else
            {
                this.Dispatcher.Invoke(new System.Action(
                    delegate
                    {
                        AppendText(text);
                    }));
            }
        }

        /// <summary>
        /// Cancelling the close keeps the window object alive, so it can be shown again later with
        /// its text intact.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!RealClose)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            textBox_display.Clear();
        }
    }
}
