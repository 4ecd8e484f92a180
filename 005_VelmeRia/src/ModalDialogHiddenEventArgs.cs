/*
 * Tells Hidden handlers whether changes were made while the dialog was shown; the parameterless
 * constructor means no changes.
 */
namespace VelmeRia
{
    public class ModalDialogHiddenEventArgs
    {
        private bool changesMade;

        public ModalDialogHiddenEventArgs()
            : this(false)
        {
        }

        public ModalDialogHiddenEventArgs(bool changesMade)
        {
            this.changesMade = changesMade;
        }

        public bool ChangesMade
        {
            get { return changesMade; }
        }
    }
}
