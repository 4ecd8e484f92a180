/*
 * A modal status panel with title, content and description labels. Update sets the title and
 * content and resets the description to "...". Describe changes only the description. Both can be
 * called from any thread because they re-run themselves on the UI thread through
 * Dispatcher.Invoke.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls
{
    /// <summary>
    /// Interaction logic for StatusWindow.xaml
    /// </summary>
    public partial class StatusWindow : ModalDialog
    {
        #region Constructor

        /// <summary>
        /// The parameterless constructor chains to the two-argument one with placeholder text.
        /// </summary>
        public StatusWindow()
            : this("Title", "Content")
        {
        }
        public StatusWindow(string title, string content)
        {
            InitializeComponent();

            this.Update(title, content);
        }

        #endregion

        #region Methods

        public void Update(string title, string content)
        {
            if (this.Dispatcher.CheckAccess())
            {
                this.label_Title.Content = title;
                this.label_Content.Content = content;

                // Resetting the description keeps a previous step's detail from showing under a
                // new title.
                this.Describe("...");
            }
            else
                this.Dispatcher.Invoke(new Action(() => this.Update(title, content)));
        }
        public void Describe(string description)
        {
            if (this.Dispatcher.CheckAccess())
                this.label_Description.Content = description;
            else
                this.Dispatcher.Invoke(new Action(() => this.Describe(description)));
        }

        #endregion
    }
}
