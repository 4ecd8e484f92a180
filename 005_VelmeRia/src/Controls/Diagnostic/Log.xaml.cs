/*
 * Shows each Backend log event as a line in a scrolling text box. _Initialise clears the box and
 * subscribes ConsoleMessage to Backend.LogEvent. Each message is formatted and passed to
 * AppendConsoleLine, which moves to the UI thread when it is called from elsewhere.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FrogExtractorLibrary.Settings;
using FrogExtractorLibrary.Logs;

namespace VelmeRia.Controls.Diagnostic
{
    /// <summary>
    ///     Interaction logic for Log.xaml
    /// </summary>
    public partial class Log : DiagnosticsTab
    {
        public Log()
        {
            InitializeComponent();
        }

        #region --- Console handling ---

        public void ConsoleMessage(FrogExtractorLibrary.Settings.School school, LogType type, string message)
        {
            // The line format is [type] school-guid message. When no school is given, the empty
            // Guid is printed in its place.
            AppendConsoleLine(string.Format("[{0}] {1} {2}", type, (school == null) ? Guid.Empty.ToString() : school.Guid.ToString(), message));
        }

        #endregion --- Console handling ---

        protected override void _Initialise()
        {
            ClearConsole();
            // This runs at each school change, so the handler is removed before it is added, and
            // every log line is written once.
            Backend.LogEvent -= ConsoleMessage;
            Backend.LogEvent += ConsoleMessage;
        }

        #region --- Textbox thread control ---

        private void AppendConsoleLine(string line)
        {
            // The handler may be called off the UI thread, so the append is re-run on the
            // dispatcher when needed. ScrollToEnd keeps the newest line visible.
            if (Dispatcher.CheckAccess())
            {
                text_console.AppendText(line + "\r\n");
                text_console.ScrollToEnd();
            }
            else
            {
                Dispatcher.Invoke(new Action(() => AppendConsoleLine(line)));
            }
        }

        private void ClearConsole()
        {
            if (Dispatcher.CheckAccess())
            {
                text_console.Clear();
            }
            else
            {
                Dispatcher.Invoke(new Action(() => ClearConsole()));
            }
        }

        #endregion --- Textbox thread control ---
    }
}
