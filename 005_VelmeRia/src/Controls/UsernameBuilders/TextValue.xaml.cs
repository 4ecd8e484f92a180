/*
 * Pairs a text box with a text username element that is kept from construction.
 */
using System.Windows;
using System.Windows.Controls;
using VelmeRia.Classes;

namespace VelmeRia.Controls.UsernameBuilders {
    /// <summary>
    /// Logica di interazione per TextValue.xaml
    /// </summary>

    public partial class TextValue : UserControl, IUsernameGeneratorControl {

        private UsernameGeneratorTextValueElement generator;

        public TextValue(UsernameGeneratorTextValueElement generator) {

            InitializeComponent();

            this.generator = generator;

        }

        public IUsernameGeneratorElement Generator {
            get {
                // Value is refreshed only on this read, so it holds the box's text as of the last
                // Generator call.
                generator.Value = textBox_text.Text;
                return generator;
            }
        }

    }

}
