/*
 * Carries a diagnostics tab's enabled state, fixed at construction, to UiDiagnosticsStateChanged
 * handlers.
 */
namespace VelmeRia
{
    public class DiagnosticsTabUiStateChangedEventArgs
    {
        private bool isEnabled;

        public DiagnosticsTabUiStateChangedEventArgs(bool isEnabled)
        {
            this.isEnabled = isEnabled;
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
        }
    }
}
