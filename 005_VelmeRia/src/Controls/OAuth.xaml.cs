/*
 * A modal dialog that runs OAuth authorisation for the Backend's current school in two steps.
 * Connect asks the school for a request token and opens the authorisation address with the
 * system's default handler. Authorise then passes the code the user typed to GetAccessToken. Any
 * failure is stored on Backend.Controller.OAuthError and shown in a message box. ChangesMade is
 * set only when the token exchange returns without throwing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VelmeRia.Controls
{
    /// <summary>
    /// Interaction logic for OAuth.xaml
    /// </summary>
    public partial class OAuth : ModalDialog
    {
        public OAuth()
        {
            InitializeComponent();
        }

        #region Properties

        public Backend Backend { get; set; }

        #endregion
        #region Overriding Methods

        /// <summary>
        /// Each showing clears the previous code. The URL label keeps its old text when there is no
        /// current school.
        /// </summary>
        protected override void BeforeShow()
        {
            base.BeforeShow();

            this.textBox_code.Text = string.Empty;

            if (this.Backend.CurrentSchool != null)
                this.label_url.Content = this.Backend.CurrentSchool.FullFrogServer();
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// On success the dialog stays open so the code can be pasted in; on failure it closes.
        /// </summary>
        private void button_connect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Backend.CurrentSchool.GetRequestToken();

                System.Diagnostics.Process.Start(this.Backend.CurrentSchool.GetAuthorizationUri());
            }
            catch (Exception ex)
            {
                this.Backend.Controller.OAuthError = ex;

                MessageBox.Show("Authorisation Failed" + System.Environment.NewLine + "Error: " + ex.Message, "Failed", MessageBoxButton.OK, MessageBoxImage.Hand);
                this.Hide();
            }
        } 
        /// <summary>
        /// The finally block hides the dialog after both success and failure, but ChangesMade is
        /// set only on success.
        /// </summary>
        private void button_authorise_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Backend.CurrentSchool.GetAccessToken(this.textBox_code.Text);
                this.ChangesMade = true;
            }
            catch (Exception ex)
            {
                this.Backend.Controller.OAuthError = ex;

                MessageBox.Show("Authorisation Failed" + System.Environment.NewLine + "Error: " + ex.Message, "Failed", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            finally
            {
                this.Hide();
            }
        }
        /// <summary>
        /// This closes the dialog without setting ChangesMade.
        /// </summary>
        private void label_helper_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Hide();
        }

        #endregion
    }
}
