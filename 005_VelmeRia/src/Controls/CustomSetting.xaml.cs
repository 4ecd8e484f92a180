/*
 * A WPF user control that edits one FrogExtractorLibrary custom setting. It shows the setting's
 * name and exactly one of three inputs, chosen by the setting's data type: a password box for
 * encrypted strings, a text box for plain strings, or a check box for booleans. The Value property
 * reads and writes whichever input matches the data type, always as a string. The type checks in
 * the constructor and in Value must agree for the visible input to be the one Value uses.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace VelmeRia.Controls
{
    /// <summary>
    /// Interaction logic for CustomSetting.xaml
    /// </summary>
    public partial class CustomSetting : UserControl
    {
        private FrogExtractorLibrary.Settings.Custom setting;

        public CustomSetting(FrogExtractorLibrary.Settings.Custom setting)
        {
            InitializeComponent();
            this.setting = setting;

            lbl_name.Content = this.setting.Name;

            // Only string and bool are accepted, so a data type such as int makes construction
            // throw instead of showing an empty row.
            if (this.setting.DataType == typeof(string))
            {
                if (this.setting.StoreEncrypted)
                {
                    // Hidden, unlike Collapsed, keeps each input's layout space reserved, so rows
                    // line up whichever input is visible.
                    txt_value.Visibility = System.Windows.Visibility.Hidden;
                    psw_value.Visibility = System.Windows.Visibility.Visible;
                    chk_value.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    txt_value.Visibility = System.Windows.Visibility.Visible;
                    psw_value.Visibility = System.Windows.Visibility.Hidden;
                    chk_value.Visibility = System.Windows.Visibility.Hidden;
                }
            }
            else if (this.setting.DataType == typeof(bool))
            {
                txt_value.Visibility = System.Windows.Visibility.Hidden;
                psw_value.Visibility = System.Windows.Visibility.Hidden;
                chk_value.Visibility = System.Windows.Visibility.Visible;
            }
            else
                throw new Exception(string.Format("Unknown data type '{0}'.", this.setting.DataType.ToString()));
        }

        #region Properties

        /// <summary>
        /// This is invoked by txt_value_TextChanged; when it is null, text edits notify no one.
        /// </summary>
        public VoidResultDelegate TextChanged { get; set; }
        /// <summary>
        /// The setter swaps the setting without re-choosing the visible input, so Value then
        /// dispatches on the new DataType.
        /// </summary>
        public FrogExtractorLibrary.Settings.Custom Setting
        {
            get { return setting; }
            set { setting = value; }
        }
        public string Value
        {
            get
            {
                if (setting.DataType == typeof(string))
                {
                    if (setting.StoreEncrypted)
                        return psw_value.Password;
                    else
                        return txt_value.Text;
                }
                else if (setting.DataType == typeof(bool))
                {
                    // IsChecked is a nullable bool, so an indeterminate box reads as false; the
                    // result is "True" or "False".
                    if (chk_value.IsChecked == true)
                        return true.ToString();
                    else
                        return false.ToString();
                }
                else
                    return string.Empty;
            }
            set
            {
                if (setting.DataType == typeof(string))
                {
                    if (setting.StoreEncrypted)
                        psw_value.Password = value;
                    else
                        txt_value.Text = value;
                }
                else if (setting.DataType == typeof(bool))
                {
                    // Only the first character is tested, ignoring case: "True", "t" and "tomato"
                    // check the box, while "yes" or "1" leave it unchecked.
                    if (!string.IsNullOrEmpty(value) && value.ToLower()[0] == 't')
                        chk_value.IsChecked = true;
                    else
                    {
                        // A null or empty value falls back to the first character of DefaultValue;
                        // an empty DefaultValue leaves the box unchecked.
                        if (string.IsNullOrEmpty(value) && setting.DefaultValue != string.Empty)
                        {
                            if (setting.DefaultValue.ToLower()[0] == 't')
                                chk_value.IsChecked = true;
                            else
                                chk_value.IsChecked = false;
                        }
                        else
                            chk_value.IsChecked = false;
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// This forwards each edit in the plain text box to the TextChanged callback.
        /// </summary>
        private void txt_value_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (TextChanged != null)
                TextChanged();
        }
    }
}
