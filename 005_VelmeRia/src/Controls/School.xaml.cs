/*
 * A modal form that edits one FrogExtractorLibrary school, which the caller must assign to
 * SelectedSchool along with Backend before showing it. BeforeShow copies the school's fields into
 * the controls. Save checks three required text boxes, copies the controls back onto the same
 * school object, and adds the school's Guid to the main settings if it is not there yet. It then
 * writes the school and the main settings and hides the form with ChangesMade set. Any exception
 * during Save is shown in an ExceptionBox, and the form stays open.
 */
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace VelmeRia.Controls
{
    /// <summary>
    /// Interaction logic for School.xaml
    /// </summary>
    public partial class School : ModalDialog
    {
        public School()
        {
            InitializeComponent();

            // The combo box lists every EndPoint value, so its SelectedValue is an enum value that
            // BeforeShow can set and Save can cast back.
            comboBox_schoolEndPoint.ItemsSource = Enum.GetValues(typeof(FrogExtractorLibrary.EndPoint));
        }

        #region Properties

        public FrogExtractorLibrary.Settings.School SelectedSchool { get; set; }
        public Backend Backend { get; set; }

        #endregion
        #region Overriding Methods

        protected override void BeforeShow()
        {
            base.BeforeShow();

            // With no school assigned, the controls keep whatever the previous showing left in
            // them.
            if (SelectedSchool == null)
                return;

            textBox_guid.Text = SelectedSchool.Guid.ToString();
            textBox_name.Text = SelectedSchool.Name;
            textBox_description.Text = SelectedSchool.Description;
            textBox_laCode.Text = SelectedSchool.LACode;
            textBox_schoolCode.Text = SelectedSchool.SchoolCode;
            checkBox_ssl.IsChecked = SelectedSchool.SSL;
            textBox_proxyHost.Text = SelectedSchool.ProxyHost;
            textBox_proxyPort.Text = SelectedSchool.ProxyPort;
            textBox_proxyUsername.Text = SelectedSchool.ProxyUsername;
            passwordBox_proxyPassword.Password = SelectedSchool.ProxyPassword;
            comboBox_schoolEndPoint.SelectedValue = SelectedSchool.EndPoint;
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Validation stops at the first empty field. Whitespace-only text counts as entered.
        /// </summary>
        private void button_Save_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // check all required data is entered
                Dictionary<TextBox, string> requiredFields = new Dictionary<TextBox, string>()
                {
                    { this.textBox_name, "Please enter a school name." },
                    { this.textBox_laCode, "Please enter an LA code." },
                    { this.textBox_schoolCode, "Please enter a school Code" }
                };

                foreach (TextBox tb in requiredFields.Keys)
                    if (string.IsNullOrEmpty(tb.Text))
                    {
                        System.Windows.MessageBox.Show(requiredFields[tb]);
                        return;
                    }

                this.SelectedSchool.Name = textBox_name.Text;
                this.SelectedSchool.Description = textBox_description.Text;
                this.SelectedSchool.LACode = textBox_laCode.Text;
                this.SelectedSchool.SchoolCode = textBox_schoolCode.Text;
                this.SelectedSchool.SSL = (bool)checkBox_ssl.IsChecked;
                this.SelectedSchool.ProxyHost = textBox_proxyHost.Text;
                this.SelectedSchool.ProxyPort = textBox_proxyPort.Text;
                this.SelectedSchool.ProxyUsername = textBox_proxyUsername.Text;
                this.SelectedSchool.ProxyPassword = passwordBox_proxyPassword.Password;
                this.SelectedSchool.EndPoint = (FrogExtractorLibrary.EndPoint)comboBox_schoolEndPoint.SelectedValue;

                // The Contains check keeps an edited existing school from adding its Guid to the
                // list a second time.
                if (!(this.Backend.Controller.MainSettings().Schools.Contains(this.SelectedSchool.Guid)))
                    this.Backend.Controller.MainSettings().AddSchool(this.SelectedSchool.Guid);

                // The school is written before the main settings, so the Guid just added to the
                // list refers to a stored school.
                this.Backend.Controller.Settings().Schools().Save(this.SelectedSchool);
                this.Backend.Controller.Settings().Save(this.Backend.Controller.MainSettings());
                // ChangesMade tells whoever handles Hidden, such as the Schools dialog, that a
                // save happened.
                this.ChangesMade = true;
                this.Hide();
            }
            catch (Exception ex)
            {
                new ExceptionBox(ex).Show();
            }
        }
        private void close_image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Hide();
        }

        #endregion
    }
}
