namespace VelmeRia
{
    /// <summary>
    /// Carries whether the diagnostics tab UI was switched on or off.
    /// </summary>
    public class DiagnsoticsTabUiStateChangedEventArgs
    {
        private bool isEnabled;

        public DiagnsoticsTabUiStateChangedEventArgs(bool isEnabled)
        {
            this.isEnabled = isEnabled;
        }

        public bool IsEnabled
        {
            get { return isEnabled; }
        }
    }
}
