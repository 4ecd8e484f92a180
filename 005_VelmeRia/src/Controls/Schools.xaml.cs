/*
 * A modal dialog that lists the schools registered in the main settings and hosts a nested School
 * editor, school_control. New and Edit load a school into the editor and show it. When the editor
 * hides after a save, the controller is re-initialised and the list is rebuilt. SelectedItem keeps
 * its own field and the list box selection in step and raises SelectionChanged with the old and
 * new items. Default changes the main settings' default school and raises DefaultSchoolChanged.
 * UpdateSchoolsList and ShowSchoolDialog re-run themselves on the UI thread through
 * Dispatcher.Invoke when they are called from another thread.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;

namespace VelmeRia.Controls
{
    /// <summary>
    /// Interaction logic for Schools.xaml
    /// </summary>
    public partial class Schools : ModalDialog
    {
        /// <summary>
        /// This field is the backing store for SelectedItem. Assigning it directly, as
        /// UpdateSchoolsList does, raises no SelectionChanged.
        /// </summary>
        private object selectedItem;

        public Schools()
        {
            InitializeComponent();

            // The editor's Hidden event is hooked once here, so every close of the editor reaches
            // school_Hidden.
            this.school_control.Hidden += new ModalDialogHiddenEventHandler(school_Hidden);
        }

        #region Properties

        public Backend Backend { get; set; }
        public object SelectedItem
        {
            get { return this.selectedItem; }
            // The setter notifies on every assignment, even when the same object is assigned
            // again.
            set
            {
                object lastSelectedItem = this.selectedItem;

                this.selectedItem = value;
                this.listBoxSchools.SelectedItem = value;
                this.NotifySelectionChanged(lastSelectedItem, this.selectedItem);
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// The new school is added to the main settings' list only if the user presses Save in the
        /// editor.
        /// </summary>
        public void NewSchool()
        {
            // create a default school
            this.school_control.SelectedSchool = this.Backend.Controller.Settings().Schools().Create("New School Name", "New School Description");

            // show school form
            this.ShowSchoolDialog(true);
        }
        /// <summary>
        /// The selection is restored in this order: the Guid shown in the editor's guid box, then
        /// the current SelectedItem, then the default school, and otherwise nothing.
        /// </summary>
        public void UpdateSchoolsList()
        {
            if (this.listBoxSchools.Dispatcher.CheckAccess())
            {
                // get last selected item
                Guid selectedSchool;
                // A failed parse leaves Guid.Empty, which moves on to the next fallback.
                Guid.TryParse(this.school_control.textBox_guid.Text, out selectedSchool);

                if (selectedSchool == Guid.Empty && this.SelectedItem != null)
                    selectedSchool = ((FrogExtractorLibrary.Settings.School)this.SelectedItem).Guid;

                // clear schools
                this.listBoxSchools.Items.Clear();

                // The list is rebuilt from the school Guids held in the main settings.
                foreach (FrogExtractorLibrary.Settings.School school in this.Backend.Controller.Settings().Schools().Read(this.Backend.Controller.MainSettings().Schools))
                    this.listBoxSchools.Items.Add(school);

                // sort list box
                this.listBoxSchools.Items.SortDescriptions.Add(new System.ComponentModel.SortDescription("Name", ListSortDirection.Ascending));

                // try finding a selected item
                if (selectedSchool == Guid.Empty)
                    this.SelectedItem = null;
                else
                    this.SelectedItem = this.Backend.Controller.Settings().Schools().Read(selectedSchool);

                // see if there is a default
                if (this.SelectedItem == null)
                {
                    if (this.Backend.Controller.MainSettings().DefaultSchool.HasValue)
                        this.SelectedItem = this.Backend.Controller.Settings().Schools().Read(this.Backend.Controller.MainSettings().DefaultSchool.Value);
                    else
                        this.selectedItem = null;
                }
            }
            else
                this.listBoxSchools.Dispatcher.Invoke(new Action(() => this.UpdateSchoolsList()));
        }

        #endregion

        #region Events

        private void close_image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            this.Hide();
        }
        private void button_New_Click(object sender, RoutedEventArgs e)
        {
            this.NewSchool();
        }
        /// <summary>
        /// Hiding is skipped unless the editor is currently visible.
        /// </summary>
        private void ShowSchoolDialog(bool show)
        {
            if (this.school_control.Dispatcher.CheckAccess())
            {
                if (show)
                    this.school_control.Show();
                else if (this.school_control.Visibility == System.Windows.Visibility.Visible)
                    this.school_control.Hide();
            }
            else
                this.school_control.Dispatcher.Invoke(new Action(() => this.ShowSchoolDialog(show)));
        }
        /// <summary>
        /// A fresh copy is read from the store by the Guid of the list selection, so the editor
        /// never changes the object the list holds.
        /// </summary>
        private void button_Edit_Click(object sender, RoutedEventArgs e)
        {
            this.school_control.SelectedSchool = this.Backend.Controller.Settings().Schools().Read(((FrogExtractorLibrary.Settings.School)this.listBoxSchools.SelectedItem).Guid);
            this.ShowSchoolDialog(true);
        }
        /// <summary>
        /// Assigning through the property raises SelectionChanged before the dialog closes.
        /// </summary>
        private void button_Select_Click(object sender, RoutedEventArgs e)
        {
            this.SelectedItem = listBoxSchools.SelectedItem;
            this.Hide();
        }
        /// <summary>
        /// Only the in-memory main settings object changes here; listeners learn of it through
        /// DefaultSchoolChanged.
        /// </summary>
        private void button_Default_Click(object sender, RoutedEventArgs e)
        {
            this.Backend.Controller.MainSettings().DefaultSchool = ((FrogExtractorLibrary.Settings.School)this.listBoxSchools.SelectedItem).Guid;
            this.NotifyDefaultSchoolChanged();
        }

        #endregion
        #region Selection Changed Event Handling

        /// <summary>
        /// Each list holds one item or none, so the first selection raises an empty removed list
        /// and a one-item added list.
        /// </summary>
        private void NotifySelectionChanged(object removedItem, object addedItem)
        {
            if (this.SelectionChanged != null)
            {
                List<object> removedItems = new List<object>();
                if (removedItem != null)
                    removedItems.Add(removedItem);

                List<object> addedItems = new List<object>();
                if (addedItem != null)
                    addedItems.Add(addedItem);

                this.SelectionChanged(this, new SimpleSelectionChangedEventArgs(removedItems, addedItems));
            }
        }

        public event VelmeRia.SimpleSelectionChangedEvent SelectionChanged;

        #endregion
        #region Default School Changed Event Handling

        private void NotifyDefaultSchoolChanged()
        {
            if (this.DefaultSchoolChanged != null)
                this.DefaultSchoolChanged(this, new EventArgs());
        }

        public event EventHandler DefaultSchoolChanged;

        #endregion
        #region School Control Events

        /// <summary>
        /// Closing the editor without saving leaves the list untouched.
        /// </summary>
        private void school_Hidden(object sender, ModalDialogHiddenEventArgs e)
        {
            if (!e.ChangesMade)
                return;

            // mark settings as dirty (beginning of the load process)
            this.Backend.Controller.Initialise();

            try
            {
                this.UpdateSchoolsList();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion
    }
}
