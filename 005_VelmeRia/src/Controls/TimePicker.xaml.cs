/*
 * Hour and minute picker: two integer fields hold the time, four buttons step them with
 * wraparound, and SetHours/SetMinutes write them into the text boxes as two digits. SelectedTime
 * builds a TimeSpan with zero seconds, and its setter keeps only the Hours and Minutes components,
 * so days and seconds are dropped.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace VelmeRia.Controls
{ 
    public partial class TimePicker : UserControl
    {
        /// <summary>
        /// Both fields start at 0, and the text boxes are not filled until SelectedTime is set or a
        /// button is clicked.
        /// </summary>
        int hours;
        int minutes;

        public TimePicker()
        {
            InitializeComponent();
        }

        public TimeSpan SelectedTime
        {
            get
            {
                return new TimeSpan(hours, minutes, 0);
            }
            set
            {
                hours = value.Hours;
                SetHours();

                minutes = value.Minutes;
                SetMinutes();
            }
        }

        private void buttonHrInc_Click(object sender, RoutedEventArgs e)
        {
            hours = hours + 1;

            // Wraps from 23 to 0 without changing minutes.
            if (hours > 23) { hours = 0; }
            SetHours();
        }

        private void buttonHrDec_Click(object sender, RoutedEventArgs e)
        {
            hours = hours - 1;

            if (hours < 0) { hours = 23; }
            SetHours();
        }

        private void SetHours()
        {
            // "D2" pads to two digits, so 7 shows as "07".
            textBoxHours.Text = hours.ToString("D2");
        }

        private void buttonMinInc_Click(object sender, RoutedEventArgs e)
        {
            minutes = minutes + 1;

            // Wraps from 59 to 0 without carrying into hours.
            if (minutes > 59) { minutes = 0; }
            SetMinutes();
        }

        private void buttonMinDec_Click(object sender, RoutedEventArgs e)
        {
            minutes = minutes - 1;

            if (minutes < 0) { minutes = 59; }
            SetMinutes();
        }

        private void SetMinutes()
        {
            textBoxMinutes.Text = minutes.ToString("D2");
        }
    }
}
