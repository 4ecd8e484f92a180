/*
 * Base for diagnostics tabs. Initialise stores the shared Backend and then calls the _Initialise
 * hook, and SetUiState runs the _SetUiState hook on the UI thread. A worker thread stored by a
 * subclass can be stopped through AbortThread.
 */
using System;
using System.Threading;
using System.Windows.Controls;

namespace VelmeRia
{
    public class DiagnosticsTab : UserControl
    {
        #region Protected Constructors 
        protected DiagnosticsTab()
            : base()
        {

        }

        #endregion

        #region Protected Properties

        protected Thread WorkerThread
        {
            get; set;
        }

        protected Backend Backend
        {
            get; set;
        }

        #endregion

        #region Public Methods

        public void Initialise(Backend backend)
        {
            Backend = backend;
            _Initialise();
        }

        public void SetUiState(bool isEnabled)
        {
            SetUiState(isEnabled, false);
        }

        /// <summary>
        /// Off the UI thread it calls itself again there and waits. When isAutomated is true the
        /// backend is not notified, so state set in reaction to another change is not broadcast
        /// again.
        /// </summary>
        public void SetUiState(bool isEnabled, bool isAutomated)
        {
            if (Dispatcher.CheckAccess())
            {
                _SetUiState(isEnabled);

                if (!isAutomated)
                {
                    Backend.NotifyUiDiagnosticsStateChanged(this, isEnabled);
                }
            }
            else
            {
                Dispatcher.Invoke(
                    new Action(
                        delegate
                        {
                            SetUiState(isEnabled, isAutomated);
                        }));
            }
        }

        public void AbortThread()
        {
            // Does nothing when no worker thread was stored.
            if (WorkerThread != null)
            {
                WorkerThread.Abort();
            }
        }

        #endregion

        #region Protected Methods

        #region Virtual

        protected virtual void _SetUiState(bool isEnabled)
        {

        }

        protected virtual void _Initialise()
        {
            
        }

        #endregion

        #endregion
    }
}
