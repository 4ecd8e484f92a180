/*
 * Base for in-window dialogs drawn as a dark overlay control. It starts hidden at run time but
 * stays visible in the designer so it can be edited. Show and Hide are the only way to change its
 * visibility through this type, since its Visibility property is read-only. Both move to the UI
 * thread, run overridable hooks and raise Shown or Hidden, and Hidden carries ChangesMade.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;

namespace VelmeRia
{
    public class ModalDialog : UserControl
    {
        protected ModalDialog()
            : base()
        {
            if (LicenseManager.UsageMode != LicenseUsageMode.Designtime)
            {
                base.Visibility = Visibility.Hidden;
            }

            // Alpha 240 of 255 over black is almost opaque, so the content behind shows only
            // faintly.
            Background = new SolidColorBrush(Color.FromArgb(240, 0, 0, 0));
        }

        /// <summary>
        /// Hides the base property with a getter only, so code using this type cannot set it; code
        /// holding the control as a UIElement still can.
        /// </summary>
        public new Visibility Visibility
        {
            get
            {
                return base.Visibility;
            }
        }

        protected bool ChangesMade { get; set; }

        public void Show()
        {
            if (Dispatcher.CheckAccess())
            {
                BeforeShow();
                // Reset after BeforeShow, so each showing starts with no changes recorded.
                ChangesMade = false;
                base.Visibility = Visibility.Visible;

                NotifyShown();
            }
            else
            {
                Dispatcher.Invoke(
                    new Action(
                        delegate
                        {
                            Show();
                        }));
            }
        }

        public void Hide()
        {
            if (Dispatcher.CheckAccess())
            {
                // A subclass can block hiding by returning false from CanHide; the dialog then
                // stays visible and no event is raised.
                if (CanHide())
                {
                    BeforeHide();
                    base.Visibility = Visibility.Hidden;

                    NotifyHidden();
                }
            }
            else
            {
                Dispatcher.Invoke(
                    new Action(
                        delegate
                        {
                            Hide();
                        }));
            }
        }

        protected virtual void BeforeShow()
        {
        }

        protected virtual bool CanHide()
        {
            return true;
        }

        protected virtual void BeforeHide()
        {
        }

        #region Shown event

        public event EventHandler Shown;

        private void NotifyShown()
        {
            if (Shown != null)
            {
                Shown.Invoke(this, new EventArgs());
            }
        }

        #endregion

        #region Hidden event

        public event ModalDialogHiddenEventHandler Hidden;

        private void NotifyHidden()
        {
            if (Hidden != null)
            {
                Hidden.Invoke(this, new ModalDialogHiddenEventArgs(this.ChangesMade));
            }
        }

        #endregion
    }
}
