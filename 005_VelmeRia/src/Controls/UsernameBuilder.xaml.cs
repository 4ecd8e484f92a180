/*
 * Lets the user build a username pattern as an ordered row of elements: internal values, whose
 * generator depends on ForUserType, and free text values. Buttons append an element or remove the
 * last one. UsernameDefined reports whether every element is filled in, and GetGeneratorList
 * returns each element's generator in display order. ForUserType must be set before internal
 * values are added.
 */
using VelmeRia.Controls.UsernameBuilders;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using VelmeRia.Classes;

namespace VelmeRia.Controls {
    /// <summary>
    /// Logica di interazione per UsernameBuilder.xaml
    /// </summary>

    public partial class UsernameBuilder : UserControl {

        public enum UserType {
            Staff,
            Pupil
        }

        public UsernameBuilder() {

            InitializeComponent();

        }

        /// <summary>
        /// Exposes the live panel collection, so callers can change the elements directly.
        /// </summary>
        public UIElementCollection Children {
            get {
                return stackPanel_username.Children;
            }
        }

        /// <summary>
        /// False when there are no elements, when an internal value has no type selected, or when a
        /// text value is empty; the separator choice is not checked.
        /// </summary>
        public bool UsernameDefined {
            get {
                if(Children.Count == 0) {
                    return false;
                }

                // Each child is cast to IUsernameGeneratorControl, and the type tests are exact,
                // so a subclass of InternalValue or TextValue passes unchecked.
                foreach(IUsernameGeneratorControl generator in Children) {
                    if(generator.GetType() == typeof(InternalValue) && ((InternalValue)generator).comboBox_type.SelectedValue == null) {
                        return false;
                    }
                    else if(generator.GetType() == typeof(TextValue) && string.IsNullOrEmpty(((TextValue)generator).textBox_text.Text)) {
                        return false;
                    }
                }

                return true;
            }
        }

        public UserType ForUserType { get; set; }

        public void AddInternalValue(string selectedTypeValue, string selectedSeparatorValue) {
            InternalValue internalValue = null;
            // Only Staff and Pupil are handled; any other ForUserType value leaves internalValue null
            // and the next line throws.
            switch(ForUserType) {
                case UserType.Staff:
                    internalValue = new InternalValue(new StaffTypeUsernameGenerator());
                    break;
                case UserType.Pupil:
                    internalValue = new InternalValue(new PupilTypeUsernameGenerator());
                    break;
            }
            // The button handler passes nulls, so a new element starts with no type chosen and
            // UsernameDefined stays false until the user picks one.
            internalValue.comboBox_type.SelectedValue = selectedTypeValue;
            internalValue.comboBox_separator.SelectedValue = selectedSeparatorValue;

            stackPanel_username.Children.Add(internalValue);
        }

        public List<IUsernameGeneratorElement> GetGeneratorList() {
            List<IUsernameGeneratorElement> generatorList = new List<IUsernameGeneratorElement>();
            foreach(IUsernameGeneratorControl element in stackPanel_username.Children) {
                // Reading Generator on a text value first copies its current text into the
                // element.
                generatorList.Add(element.Generator);
            }
            return generatorList;
        }

        private void button_addInternalValue_Click(object sender, RoutedEventArgs e) {
            AddInternalValue(null, null);
        }

        private void button_addTextValue_Click(object sender, RoutedEventArgs e) {
            stackPanel_username.Children.Add(new TextValue(new UsernameGeneratorTextValueElement()));
        }

        private void button_delElement_Click(object sender, RoutedEventArgs e) {
            if(stackPanel_username.Children.Count > 0) {
                stackPanel_username.Children.Remove(stackPanel_username.Children[stackPanel_username.Children.Count - 1]);
            }
        }
    }

}
