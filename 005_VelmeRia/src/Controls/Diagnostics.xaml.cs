/*
 * Fans three kinds of request out to every DiagnosticsTab hosted in the tab control:
 * reinitialising with the backend when the school changes, mirroring one tab's enabled state onto
 * the others, and aborting their threads. Each per-tab call is marshalled onto the tab's
 * dispatcher. Backend must be set before a school change arrives, because every tab is initialised
 * with it.
 */
using VelmeRia.Controls.Dialogs;
using VelmeRia.Controls.Diagnostic;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VelmeRia.Controls
{
    /// <summary>
    /// Interaction logic for Diagnostics.xaml
    /// </summary>
    public partial class Diagnostics : ModalDialog
    {
        public Diagnostics()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passed to each tab by InitTab; read at that moment, so tabs keep the Backend that was
        /// current when the school last changed.
        /// </summary>
        public Backend Backend { get; set; }

        public void SchoolChangedEventHandler (Object sender, EventArgs e)
        {
            foreach (TabItem item in tabControl_diagnostics.Items)
            {
                InitTab(item);
            }
        }

        /// <summary>
        /// The sender is skipped so the tab that raised the change keeps its own state, while every
        /// other tab is set to match.
        /// </summary>
        public void HandleUiDiagnosticsStateChanged (Object sender, DiagnosticsTabUiStateChangedEventArgs e)
        {
            foreach (TabItem item in tabControl_diagnostics.Items)
            {
                // Every tab's content is assumed to be a DiagnosticsTab; any other content makes
                // the cast throw.
                DiagnosticsTab tab = (DiagnosticsTab)item.Content;
                if (sender != tab)
                {
                    tab.SetUiState(e.IsEnabled, true);
                }

            }
        }

        public void AbortTabs ()
        {
            foreach (TabItem item in tabControl_diagnostics.Items)
            {
                AbortTab(item);
            }
        }

        private void InitTab (TabItem item)
        {
            // From a background thread, Invoke re-enters this method synchronously on the UI
            // thread, where CheckAccess then passes.
            if (item.Dispatcher.CheckAccess())
            {
                
                ((DiagnosticsTab)item.Content).Initialise(this.Backend );
            }
            else
            {
                item.Dispatcher.Invoke((Action)(() => { InitTab(item); }));
            }
        }

        private void AbortTab (TabItem item)
        {
            if (item.Dispatcher.CheckAccess())
            {
                ((DiagnosticsTab)item.Content).AbortThread();
            }
            else
            {
                item.Dispatcher.Invoke((Action)(() => { AbortTab(item); }));
            }
        }

        /// <summary>
        /// Hiding rather than closing keeps the dialog and its tabs alive to be shown again.
        /// </summary>
        private void close_image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Hide();
        }
    }
}
