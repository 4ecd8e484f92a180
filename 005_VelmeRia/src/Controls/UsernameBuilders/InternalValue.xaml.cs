using System.Collections.Generic;
using System.Windows.Controls;
using VelmeRia.Classes;

namespace VelmeRia.Controls.UsernameBuilders {
    /// <summary>
    /// One part of a username taken from the user's record: the field chosen in comboBox_type and
    /// the separator written after it.
    /// </summary>

    public partial class InternalValue : UserControl, IUsernameGeneratorControl {

        private UsernameGeneratorInternalTypeElement generator;

        /// <summary>
        /// The type list is the generator's Types: Key is the label, Value the code, and a null
        /// code is a heading.
        /// </summary>
        public InternalValue(UsernameGeneratorInternalTypeElement generator) {

            InitializeComponent();

            this.generator = generator;
            comboBox_type.ItemsSource = generator.Types;
            comboBox_separator.ItemsSource = new Dictionary<string, string> {
                {"(none)", null},
                {".", "."},
                {"-", "-"},
                {"_", "_"}
            };

        }

        /// <summary>
        /// Copies the chosen field and separator into the element on each read.
        /// </summary>
        public IUsernameGeneratorElement Generator {
            get {
                generator.Value = (string)comboBox_type.SelectedValue;
                generator.Separator = (string)comboBox_separator.SelectedValue;
                return generator;
            }
        }

    }

}
