/*
 * Binds the Assessment part of a SchoolSchedule to a form with an on/off check box, a choice
 * between a relative "last" period and a From/To date range, and two date pickers.
 * BuildFromSchedule copies the schedule into the controls. PopulateSchedule writes the controls
 * back into the same schedule object. Both methods re-run themselves on the UI thread when called
 * from another thread. TurnOn/TurnOff enable or grey out the whole form, and SetLast/SetSpecific
 * choose which date mode is editable and highlighted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VelmeRia.Classes;
using FrogExtractorLibrary;
using FrogExtractorLibrary.Settings;
using FrogExtractorLibrary.Extractors;

namespace VelmeRia.Controls.Dialogs.Extracts {

   public partial class ExtractAssessment : UserControl, IScheduleDefinition {

      /// <summary>
      /// Used only through Extractors(), which converts the date type and last-period values
      /// between the library's enums and the form stored on the schedule.
      /// </summary>
      Controller controller;

      /// <summary>
      /// TurnOn fills any empty pickers and enables the form, then SetLast makes the relative
      /// period the starting mode.
      /// </summary>
      public ExtractAssessment(Controller controller) {
         this.controller = controller;
         this.InitializeComponent();
         this.TurnOn();
         this.SetLast();
      }

      public bool Extract() {
         return this.chkAssessment.IsChecked.Value;
      }

      /// <summary>
      /// TurnOn runs first so that an enabled section starts from the default picker dates. A
      /// stored DateTime.MinValue counts as unset and leaves the default in place.
      /// </summary>
      public void BuildFromSchedule(SchoolSchedule schedule) {
         if(this.Dispatcher.CheckAccess()) {
            if(schedule.Assessment.Extract) {
               this.TurnOn();
               if(this.controller.Extractors().ParseDateType(schedule.Assessment.DateType) == ExtractDateType.Specific) {
                  this.radSpecific.IsChecked = true;
                  if(schedule.Assessment.SpecificFrom != DateTime.MinValue) {
                     this.dpFrom.SelectedDate = schedule.Assessment.SpecificFrom;
                  }

                  if(schedule.Assessment.SpecificTo != DateTime.MinValue) {
                     this.dpTo.SelectedDate = schedule.Assessment.SpecificTo;
                  }
               } else {
                  this.radLast.IsChecked = true;
                  this.cmbDateLast.Set(this.controller.Extractors().ParseDateLast(schedule.Assessment.LastDate));
               }
            } else {
               this.TurnOff();
            }
         } else {
            // Off the UI thread, the call is marshalled synchronously and repeated on the
            // dispatcher thread, where CheckAccess passes.
            this.Dispatcher.Invoke(() => this.BuildFromSchedule(schedule));
         }
      }

      /// <summary>
      /// Changes and returns the schedule passed in. When the section is disabled, only Extract is
      /// cleared, so the earlier date settings stay on the schedule.
      /// </summary>
      public SchoolSchedule PopulateSchedule(SchoolSchedule schedule) {
         if(this.Dispatcher.CheckAccess()) {
            if(this.chkAssessment.IsChecked.Value) {
               schedule.Assessment.Extract = true;
               if(this.radSpecific.IsChecked.Value) {
                  schedule.Assessment.DateType = this.controller.Extractors().ConvertDateType(ExtractDateType.Specific);
                  // An empty picker is reported, and its date is stored unset (MinValue).
                  if(!this.dpFrom.SelectedDate.HasValue || !this.dpTo.SelectedDate.HasValue) {
                     MessageBox.Show("Please select both dates for Assessment.", "Missing Date", MessageBoxButton.OK);
                  }
                  schedule.Assessment.SpecificFrom = this.dpFrom.SelectedDate ?? DateTime.MinValue;
                  schedule.Assessment.SpecificTo = this.dpTo.SelectedDate ?? DateTime.MinValue;
               } else {
                  schedule.Assessment.DateType = this.controller.Extractors().ConvertDateType(ExtractDateType.Last);
                  // The relative period is resolved at this moment. From comes from the chosen
                  // period and To is the current time of day, so the stored range reflects when
                  // this method ran.
                  schedule.Assessment.LastDate = this.controller.Extractors().ConvertDateLast(this.cmbDateLast.Get());
                  schedule.Assessment.SpecificFrom = this.controller.Extractors().CalculateLastDate(schedule.Assessment.LastDate);
                  schedule.Assessment.SpecificTo = System.DateTime.Now;
               }
            } else {
               schedule.Assessment.Extract = false;
            }
         } else {
            // Invoke blocks until the dispatcher thread has filled this same schedule instance, so
            // returning it below still gives the populated object.
            this.Dispatcher.Invoke(() => this.PopulateSchedule(schedule));
         }
         return schedule;
      }

      /// <summary>
      /// Relative-period mode: only the combo is editable, gdFrom gets the highlight brush and
      /// gdSpecific the disabled one. SetSpecific is the mirror of this.
      /// </summary>
      public void SetLast() {
         this.radLast.IsChecked = true;
         this.cmbDateLast.IsEnabled = true;
         this.dpFrom.IsEnabled = false;
         this.dpTo.IsEnabled = false;
         this.gdFrom.Background = (System.Windows.Media.Brush)this.FindResource("FrogBlueBrush");
         this.gdSpecific.Background = (System.Windows.Media.Brush)this.FindResource("FrogButtonDisabledForeground");
      }

      public void SetSpecific() {
         this.radSpecific.IsChecked = true;
         this.cmbDateLast.IsEnabled = false;
         this.dpFrom.IsEnabled = true;
         this.dpTo.IsEnabled = true;
         this.gdSpecific.Background = (System.Windows.Media.Brush)this.FindResource("FrogBlueBrush");
         this.gdFrom.Background = (System.Windows.Media.Brush)this.FindResource("FrogButtonDisabledForeground");
      }

      /// <summary>
      /// Only empty pickers get defaults, so dates picked earlier survive toggling the section off
      /// and on. For example, if today is the 20th, an empty To becomes the 20th and an empty From
      /// the 6th.
      /// </summary>
      public void TurnOn() {
         if(this.dpTo.Text == string.Empty) {
            this.dpTo.SelectedDate = DateTime.Today;
         }
         if(this.dpFrom.Text == string.Empty) {
            this.dpFrom.SelectedDate = DateTime.Today.AddDays(-14);
         }
         this.gdMain.Background = (System.Windows.Media.Brush)this.FindResource("FrogDarkGreyBrush");
         this.chkAssessment.IsChecked = true;
         this.image_icon_status.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/VelmeRia;component/Images/icon_Tick.png", UriKind.Relative));
         this.gdFrom.IsEnabled = true;
         this.gdFrom.IsEnabled = true;
         this.gdSpecific.IsEnabled = true;

         // TurnOff never changes the radios, so the mode that was active before disabling is
         // restored here.
         if(this.radLast.IsChecked.Value) {
            this.SetLast();
         } else {
            this.SetSpecific();
         }
      }

      /// <summary>
      /// Greys the form and disables both groups but keeps the picker dates and the combo choice
      /// for a later TurnOn.
      /// </summary>
      public void TurnOff() {
         this.gdMain.Background = (System.Windows.Media.Brush)this.FindResource("FrogButtonDisabledForeground");
         this.chkAssessment.IsChecked = false;
         this.image_icon_status.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("/VelmeRia;component/Images/icon_Cross.png", UriKind.Relative));
         this.gdFrom.IsEnabled = false;
         this.gdFrom.IsEnabled = false;
         this.gdSpecific.IsEnabled = false;
         this.gdSpecific.Background = (System.Windows.Media.Brush)this.FindResource("FrogButtonDisabledForeground");
         this.gdFrom.Background = (System.Windows.Media.Brush)this.FindResource("FrogButtonDisabledForeground");
      }

      private void radLast_Checked(object sender, RoutedEventArgs e) {
         this.SetLast();
      }

      private void radSpecific_Checked(object sender, RoutedEventArgs e) {
         this.SetSpecific();
      }

      private void chkAssessment_Checked(object sender, RoutedEventArgs e) {
         this.TurnOn();
      }

      private void chkAssessment_Unchecked(object sender, RoutedEventArgs e) {
         this.TurnOff();
      }
   }
}
