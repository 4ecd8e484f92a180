/*
 * Builds three comma-separated export files of account rows: pupils, teaching staff and
 * non-teaching staff, each with its own path, name options and username format. Each create button
 * runs its checks on the UI thread and copies the form's values into that section's fields. It
 * then starts a worker thread. The worker fetches records through Backend, generates a unique
 * username per record, writes the whole file in one call, and hands control back to the UI thread
 * through Dispatcher.Invoke. While any export runs, all three create buttons are disabled, so only
 * one worker at a time uses the shared fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;

using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Users;

using VelmeRia.Classes;

namespace VelmeRia.Controls
{
    /// <summary>
    /// Interaction logic for CSVCreate.xaml
    /// </summary>
    public partial class CSVCreate : ModalDialog
    {
        /// <summary>
        /// Export path copied from the text box at click time; the worker thread reads this field
        /// because it cannot read WPF controls off the UI thread.
        /// </summary>
        private string pupil_file;
        /// <summary>
        /// Usernames handed out so far in the current pupil run; GenerateUniqueUsername adds to it,
        /// and CreatePupils clears it first so each run numbers duplicates afresh.
        /// </summary>
        private List<string> pupil_usernames = new List<string>();
        /// <summary>
        /// When true, the worker writes ChosenForename in the Forename column instead of
        /// LegalForename; set from the check box on each click.
        /// </summary>
        private bool pupil_useChosenForename;
        /// <summary>
        /// Same choice for the Surname column; neither flag changes the username, which the
        /// generators build from the record itself.
        /// </summary>
        private bool pupil_useChosenSurname;
        /// <summary>
        /// Elements whose outputs are joined in list order to form each pupil username; replaced
        /// with the control's list on every click.
        /// </summary>
        private List<IUsernameGeneratorElement> pupil_usernameBuilders = new List<IUsernameGeneratorElement>();

        /// <summary>
        /// Teaching-staff counterparts of the pupil fields above, with the same roles and
        /// lifetimes.
        /// </summary>
        private string tstaff_file;
        private List<string> tstaff_usernames = new List<string>();
        private bool tstaff_useChosenForename;
        private bool tstaff_useChosenSurname;
        private List<IUsernameGeneratorElement> tstaff_usernameBuilders = new List<IUsernameGeneratorElement>();

        /// <summary>
        /// Non-teaching-staff counterparts; they keep a separate username list, so a name used in
        /// another file can be used again here.
        /// </summary>
        private string staff_file;
        private List<string> staff_usernames = new List<string>();
        private bool staff_useChosenForename;
        private bool staff_useChosenSurname;
        private List<IUsernameGeneratorElement> staff_usernameBuilders = new List<IUsernameGeneratorElement>();

        /// <summary>
        /// InitializeComponent must run first, because it creates the named controls that the
        /// following lines configure.
        /// </summary>
        public CSVCreate()
        {
            // Initialize stuff
            this.InitializeComponent();

            // Build default generator strings
            control_pupil_username.ForUserType = UsernameBuilder.UserType.Pupil;
            // Default pupil format: three keys passed to the control as they stand, with "." after
            // the first two and null after the last.
            control_pupil_username.AddInternalValue("cfn", ".");
            control_pupil_username.AddInternalValue("csn", ".");
            control_pupil_username.AddInternalValue("an", null);

            // Teaching staff use the staff user type and end with "sc" instead of the pupil
            // default's "an"; otherwise the defaults match.
            control_tstaff_username.ForUserType = UsernameBuilder.UserType.Staff;
            control_tstaff_username.AddInternalValue("cfn", ".");
            control_tstaff_username.AddInternalValue("csn", ".");
            control_tstaff_username.AddInternalValue("sc", null);

            // Non-teaching staff get exactly the same defaults as teaching staff.
            control_staff_username.ForUserType = UsernameBuilder.UserType.Staff;
            control_staff_username.AddInternalValue("cfn", ".");
            control_staff_username.AddInternalValue("csn", ".");
            control_staff_username.AddInternalValue("sc", null);
        }

        /// <summary>
        /// Must be set before any export starts; a null value makes the fetch throw inside the
        /// worker's try, so it surfaces as the "could not be read" message.
        /// </summary>
        public Backend Backend
        {
            get;
            set;
        }

        private void close_image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Only hides the dialog; an export thread already started keeps running and still
            // writes its file.
            this.Hide();
        }

        #region Pupils
        /// <summary>
        /// Validates the inputs, copies them into fields, then starts CreatePupils; every control
        /// read happens here because the worker may not touch controls.
        /// </summary>
        private void button_pupil_create_Click(object sender, RoutedEventArgs e)
        {
            // Check values are defined
            pupil_file = textBox_pupil_file.Text;
            // An empty path shows a message and returns before any state changes or thread starts.
            if (string.IsNullOrEmpty(pupil_file))
            {
                // The caption text is shown as written.
                MessageBox.Show("Please select a filename for the export.", "Missing File Name", MessageBoxButton.OK);
                return;
            }

            // A format the control does not report as defined also stops the export before
            // anything is recorded.
            if (!control_pupil_username.UsernameDefined)
            {
                MessageBox.Show("Please use the menus to define the username format.", "Missing Username Defintion", MessageBoxButton.OK);
                return;
            }

            // Record username configuration values
            pupil_useChosenForename = checkBox_usePupilChosenForename.IsChecked.HasValue && checkBox_usePupilChosenForename.IsChecked.Value;
            // IsChecked is a nullable bool, so an indeterminate check box counts as unchecked.
            pupil_useChosenSurname = checkBox_usePupilChosenSurname.IsChecked.HasValue && checkBox_usePupilChosenSurname.IsChecked.Value;
            // The worker iterates this field for every student in the run.
            pupil_usernameBuilders = control_pupil_username.GetGeneratorList();

            // Block the controls whilst processing
            new System.Threading.Thread(CreatePupils).Start();
            // The disable runs after Start, but it cannot be overtaken by the worker's re-enable:
            // Dispatcher.Invoke from the worker waits until this handler returns.
            SetPupilUiState(false);
        }

        /// <summary>
        /// Runs on the worker thread: fetches active students and registration groups, builds every
        /// row in memory, writes the file once, then re-enables the controls.
        /// </summary>
        private void CreatePupils()
        {
            // One delimiter for header and rows keeps their columns aligned.
            string delimiter = ",";

            List<Student> students;
            Dictionary<string, FrogExtractorLibrary.Data.Groups.Registration> regGroups;
            // Both fetches share one try, so if either fails no rows are built and the target file
            // is not touched.
            try
            {
                students = Backend.Controller.Users().Students().ActiveStudents(Backend.CurrentSchool);
                // Registration groups are fetched once per run and handed to every pupil-type
                // generator, not fetched per student.
                regGroups = Backend.Controller.Groups().Registration().Extract(Backend.CurrentSchool);
            }
            catch (Exception ex)
            {
                // Reading failed (server down or login refused), so say so and give the controls back.
                ShowExportFailed("The data could not be read.", ex);
                // The return stops the worker before it builds or writes anything.
                this.Dispatcher.Invoke(new Action(() => SetPupilUiState(true)));
                return;
            }

            // All rows go into one buffer, so the file is opened only after every username has
            // been generated.
            StringBuilder data = new StringBuilder();
            // Eighteen columns; each row below supplies eighteen values in this order, with Year,
            // Registration, Class and House always empty and Leave Date empty when DateOfLeaving
            // has no value.
            data.AppendLine(String.Join(delimiter, new string[] {   "Username",
                                                                    "Forename",
                                                                    "Middle Name",
                                                                    "Surname",
                                                                    "Profile",
                                                                    "Gender", // M | F
                                                                    "Date Of Birth", //dd/mm/yyyy
                                                                    "Year",
                                                                    "Registration",
                                                                    "Class",
                                                                    "House",
                                                                    "Account Status", // Active
                                                                    "Authentication Type", // Frog
                                                                    "Reset Password", // "N"
                                                                    "Roll Number",
                                                                    "Unique Pupil Number",
                                                                    "Start Date", // dd/mm/yyyy
                                                                    "Leave Date" // dd/mm/yyyy
            }));

            // Clear previous usernames
            pupil_usernames.Clear();

            // Write all our data
            foreach (Student student in students)
            {
                // Get the name we are going to use
                string forename;
                // Only the Forename and Surname columns follow these flags; Middle Name always
                // comes from MiddleName.
                if (pupil_useChosenForename)
                {
                    forename = student.ChosenForename;
                }
                else
                {
                    forename = student.LegalForename;
                }

                string surname;
                if (pupil_useChosenSurname)
                {
                    surname = student.ChosenSurname;
                }
                else
                {
                    surname = student.LegalSurname;
                }

                // Generate the username (including checking for uniqueness)
                string username = string.Empty;

                // Each element's output is appended in list order, e.g. elements returning "a",
                // "." and "b" give "a.b".
                foreach (IUsernameGeneratorElement element in pupil_usernameBuilders)
                {
                    // An exact type match, so a subclass would not receive the data; the same
                    // element instances serve every student, so they are updated just before each
                    // GenerateElement call.
                    if (element.GetType() == typeof(PupilTypeUsernameGenerator))
                    {
                        ((PupilTypeUsernameGenerator)element).SetStudent(student);
                        ((PupilTypeUsernameGenerator)element).SetRegGroups(regGroups);
                    }
                    // Elements of other types are called with no per-student data.
                    username += element.GenerateElement();
                }
                // Uniqueness is checked only against names given in this pupil run.
                username = GenerateUniqueUsername(pupil_usernames, username);

                // Write to the file, line by line
                data.AppendLine(String.Join(delimiter, new string[] {   username,
                                                                        forename,
                                                                        student.MiddleName,
                                                                        surname,
                                                                        "Student",
                                                                        student.Gender.ToString().Substring(0, 1),
                                                                        student.DateOfBirth.ToString("dd/MM/yyy"),
                                                                        String.Empty,
                                                                        String.Empty,
                                                                        String.Empty,
                                                                        String.Empty,
                                                                        "Active",
                                                                        "Frog",
                                                                        "N",
                                                                        student.AdmissionNumber,
                                                                        student.UPN,
                                                                        student.DateOfAdmission.ToString("dd/MM/yyy"),
                                                                        student.DateOfLeaving.HasValue ? student.DateOfLeaving.Value.ToString("dd/MM/yyyy") : String.Empty
            }));
            }

            // Write to the file
            try
            {
                // WriteAllText creates the file or overwrites an existing one.
                File.WriteAllText(pupil_file, data.ToString());
            }
            catch (Exception ex)
            {
                // Write failed (file held open, read-only, bad path or disk removed), so say so.
                ShowExportFailed("The export could not be written.", ex);
            }

            // Update the user interface on the main thread
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Reached after both a successful and a failed write; success shows no message.
                SetPupilUiState(true);
            }));
        }

        /// <summary>
        /// Called from the worker threads, so the message box is shown on the UI thread.
        /// </summary>
        private void ShowExportFailed(string message, Exception ex)
        {
            // Invoke blocks the worker until the box is dismissed, so on a read failure the
            // controls come back only after the user closes the message.
            this.Dispatcher.Invoke(new Action(() => MessageBox.Show(message + Environment.NewLine + "Error: " + ex.Message, "Export Failed", MessageBoxButton.OK, MessageBoxImage.Hand)));
        }

        /// <summary>
        /// Disables or enables all three create buttons, not just the pupil one, plus the pupil
        /// inputs; the path text box stays editable because the worker uses the copied field.
        /// </summary>
        private void SetPupilUiState(bool state)
        {
            button_tstaff_create.IsEnabled = state;
            button_staff_create.IsEnabled = state;
            button_pupil_create.IsEnabled = state;
            checkBox_usePupilChosenForename.IsEnabled = state;
            checkBox_usePupilChosenSurname.IsEnabled = state;
            button_pupil_file.IsEnabled = state;
            control_pupil_username.IsEnabled = state;
        }
        #endregion
        #region PupilFileSelector
        /// <summary>
        /// Opens a save picker seeded with the current path; DefaultExt adds ".csv" when the user
        /// types a name without an extension.
        /// </summary>
        private void button_pupil_file_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = textBox_pupil_file.Text;
            dialog.DefaultExt = ".csv";
            dialog.Filter = "CSV Files|*.csv";

            // ShowDialog returns a nullable bool; only true updates the text box, so Cancel leaves
            // the old path.
            bool? dialogResult= dialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                textBox_pupil_file.Text = dialog.FileName;
            }
        }
        #endregion

        #region Teaching Staff
        /// <summary>
        /// Same checks and copying as the pupil handler, feeding CreateTStaff from the
        /// teaching-staff controls.
        /// </summary>
        private void button_tstaff_create_Click(object sender, RoutedEventArgs e)
        {
            // check values are defined
            tstaff_file = textBox_tstaff_file.Text;
            if (String.IsNullOrEmpty(tstaff_file))
            {
                MessageBox.Show("Please select a filename for the export.", "Missing File Name", MessageBoxButton.OK);
                return;
            }

            if (!control_tstaff_username.UsernameDefined)
            {
                MessageBox.Show("Please use the menus to define the username format.", "Missing Username Defintion", MessageBoxButton.OK);
                return;
            }

            // Record username configuration values
            tstaff_useChosenForename = checkBox_useTStaffChosenForename.IsChecked.HasValue && checkBox_useTStaffChosenForename.IsChecked.Value;
            tstaff_useChosenSurname = checkBox_useTStaffChosenSurname.IsChecked.HasValue && checkBox_useTStaffChosenSurname.IsChecked.Value;
            // The worker iterates this list for every staff member.
            tstaff_usernameBuilders = control_tstaff_username.GetGeneratorList();

            // Block the controls whilst processing
            new System.Threading.Thread(CreateTStaff).Start();
            // The worker's re-enable is queued behind this handler, so it cannot run before this
            // disable.
            SetTStaffUiState(false);
        }

        /// <summary>
        /// Runs on the worker thread with a single fetch of teaching staff; there are no
        /// registration groups, and rows have thirteen columns.
        /// </summary>
        private void CreateTStaff()
        {
            string delimiter = ",";

            List<Staff> staff;
            try
            {
                // A failure here leaves the file untouched and returns after the controls are
                // re-enabled.
                staff = Backend.Controller.Users().Staff().TeachingStaff(Backend.CurrentSchool);
            }
            catch (Exception ex)
            {
                // Reading failed (server down or login refused), so say so and give the controls back.
                ShowExportFailed("The data could not be read.", ex);
                this.Dispatcher.Invoke(new Action(() => SetTStaffUiState(true)));
                return;
            }

            StringBuilder data = new StringBuilder();
            // Thirteen columns; each row leaves Job Role empty and puts TeachingNumber under Roll
            // Number.
            data.AppendLine(String.Join(delimiter, new string[] {   "Username",
                                                                    "Forename",
                                                                    "Middle Name",
                                                                    "Surname", 
                                                                    "Profile", // The profile name this user belongs to e.g. Student
                                                                    "Gender", // M | F
                                                                    "Date Of Birth", //dd/mm/yyyy
                                                                    "Job Role",
                                                                    "Account Status", // Active
                                                                    "Authentication Type", // Frog
                                                                    "Reset Password", // "N"
                                                                    "Roll Number",
                                                                    "Start Date" // dd/mm/yyyy
            }));

            // Clear previous usernames
            tstaff_usernames.Clear();

            // Write all our data
            foreach (Staff staffMember in staff)
            {
                // Get the name we are going to use
                string forename;
                // As for pupils, only the name columns follow these flags.
                if(tstaff_useChosenForename)
                {
                    forename = staffMember.ChosenForename;
                }
                else
                {
                    forename = staffMember.LegalForename;
                }

                string surname;
                if (tstaff_useChosenSurname)
                {
                    surname = staffMember.ChosenSurname;
                }
                else
                {
                    surname = staffMember.LegalSurname;
                }

                // Generate the username (including checking for uniqueness)
                string username = string.Empty;

                // Element outputs are joined in list order to make the username.
                foreach (IUsernameGeneratorElement element in tstaff_usernameBuilders)
                {
                    // Only exact StaffTypeUsernameGenerator instances receive the current staff
                    // member, before their element is generated.
                    if (element.GetType() == typeof(StaffTypeUsernameGenerator))
                    {
                        ((StaffTypeUsernameGenerator)element).SetStaff(staffMember);
                    }
                    username += element.GenerateElement();
                }
                // Checked against teaching-staff names from this run only.
                username = GenerateUniqueUsername(tstaff_usernames, username);

                // Write to the file, line by line
                data.AppendLine(String.Join(delimiter, new string[] {   username,
                                                                        forename,
                                                                        staffMember.MiddleName,
                                                                        surname,
                                                                        "Staff",
                                                                        staffMember.Gender.ToString().Substring(0, 1),
                                                                        staffMember.DateOfBirth.ToString("dd/MM/yyyy"),
                                                                        String.Empty,
                                                                        "Active",
                                                                        "Frog",
                                                                        "N",
                                                                        staffMember.TeachingNumber,
                                                                        staffMember.StartDate.ToString("dd/MM/yyyy")
            }));
            }

            // Write to the file
            try
            {
                // Overwrites any existing file at the chosen path.
                File.WriteAllText(tstaff_file, data.ToString());
            }
            catch (Exception ex)
            {
                // Write failed (file held open, read-only, bad path or disk removed), so say so.
                ShowExportFailed("The export could not be written.", ex);
            }

            // Update the user interface on the main thread
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Runs whether or not the write succeeded.
                SetTStaffUiState(true);
            }));
        }

        /// <summary>
        /// Toggles every create button and the teaching-staff inputs together.
        /// </summary>
        private void SetTStaffUiState(bool state)
        {
            button_pupil_create.IsEnabled = state;
            button_staff_create.IsEnabled = state;
            button_tstaff_create.IsEnabled = state;
            checkBox_useTStaffChosenForename.IsEnabled = state;
            checkBox_useTStaffChosenSurname.IsEnabled = state;
            button_tstaff_file.IsEnabled = state;
            control_tstaff_username.IsEnabled = state;
        }
        #endregion
        #region TStaffFileSelector
        /// <summary>
        /// Same picker behaviour as for pupils, for the teaching-staff path.
        /// </summary>
        private void button_tstaff_file_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = textBox_tstaff_file.Text;
            dialog.DefaultExt = ".csv";
            dialog.Filter = "CSV Files|*.csv";

            // Only a true result replaces the path text.
            bool? dialogResult = dialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                textBox_tstaff_file.Text = dialog.FileName;
            }
        }
        #endregion

        #region Staff
        /// <summary>
        /// Same checks and copying for non-teaching staff, feeding CreateStaff.
        /// </summary>
        private void button_staff_create_Click(object sender, RoutedEventArgs e)
        {
            // check values are defined
            staff_file = textBox_staff_file.Text;
            if (String.IsNullOrEmpty(staff_file))
            {
                MessageBox.Show("Please select a filename for the export.", "Missing File Name", MessageBoxButton.OK);
                return;
            }

            if (!control_staff_username.UsernameDefined)
            {
                MessageBox.Show("Please use the menus to define the username format.", "Missing Username Defintion", MessageBoxButton.OK);
                return;
            }

            // Record username configuration values
            staff_useChosenForename = checkBox_useStaffChosenForename.IsChecked.HasValue && checkBox_useStaffChosenForename.IsChecked.Value;
            staff_useChosenSurname = checkBox_useStaffChosenSurname.IsChecked.HasValue && checkBox_useStaffChosenSurname.IsChecked.Value;
            // The worker iterates this list for every staff member.
            staff_usernameBuilders = control_staff_username.GetGeneratorList();

            // Block the controls whilst processing
            new System.Threading.Thread(CreateStaff).Start();
            // As with the other sections, the worker's re-enable cannot run before this disable.
            SetStaffUiState(false);
        }

        /// <summary>
        /// Mirrors CreateTStaff in columns and steps; only the data source and the name list
        /// differ.
        /// </summary>
        private void CreateStaff()
        {
            string delimiter = ",";

            List<Staff> staff;
            try
            {
                // Fetches non-teaching staff; a failure returns before any file is written.
                staff = Backend.Controller.Users().Staff().NonTeachingStaff(Backend.CurrentSchool);
            }
            catch (Exception ex)
            {
                // Reading failed (server down or login refused), so say so and give the controls back.
                ShowExportFailed("The data could not be read.", ex);
                this.Dispatcher.Invoke(new Action(() => SetStaffUiState(true)));
                return;
            }

            StringBuilder data = new StringBuilder();
            // The same thirteen columns as the teaching-staff file.
            data.AppendLine(String.Join(delimiter, new string[] {   "Username",
                                                                    "Forename",
                                                                    "Middle Name",
                                                                    "Surname", 
                                                                    "Profile", // The profile name this user belongs to e.g. Student
                                                                    "Gender", // M | F
                                                                    "Date Of Birth", //dd/mm/yyyy
                                                                    "Job Role",
                                                                    "Account Status", // Active
                                                                    "Authentication Type", // Frog
                                                                    "Reset Password", // "N"
                                                                    "Roll Number",
                                                                    "Start Date" // dd/mm/yyyy
            }));

            // Clear previous usernames
            staff_usernames.Clear();

            // Write all our data
            foreach (Staff staffMember in staff)
            {
                // Get the name we are going to use
                string forename;
                // Only the name columns follow these flags.
                if (staff_useChosenForename)
                {
                    forename = staffMember.ChosenForename;
                }
                else
                {
                    forename = staffMember.LegalForename;
                }

                string surname;
                if (staff_useChosenSurname)
                {
                    surname = staffMember.ChosenSurname;
                }
                else
                {
                    surname = staffMember.LegalSurname;
                }

                // Generate the username (including checking for uniqueness)
                string username = string.Empty;

                foreach (IUsernameGeneratorElement element in staff_usernameBuilders)
                {
                    // Only exact type matches receive the staff record.
                    if (element.GetType() == typeof(StaffTypeUsernameGenerator))
                    {
                        ((StaffTypeUsernameGenerator)element).SetStaff(staffMember);
                    }
                    username += element.GenerateElement();
                }
                // Checked against names given in this non-teaching run only.
                username = GenerateUniqueUsername(staff_usernames, username);

                // Write to the file, line by line
                data.AppendLine(String.Join(delimiter, new string[] {   username,
                                                                        forename,
                                                                        staffMember.MiddleName,
                                                                        surname,
                                                                        "Staff",
                                                                        staffMember.Gender.ToString().Substring(0, 1),
                                                                        staffMember.DateOfBirth.ToString("dd/MM/yyyy"),
                                                                        String.Empty,
                                                                        "Active",
                                                                        "Frog",
                                                                        "N",
                                                                        staffMember.TeachingNumber,
                                                                        staffMember.StartDate.ToString("dd/MM/yyyy")
                                                                      }));
            }

            // Write to the file
            try
            {
                // Creates the file or overwrites an existing one.
                File.WriteAllText(staff_file, data.ToString());
            }
            catch (Exception ex)
            {
                // Write failed (file held open, read-only, bad path or disk removed), so say so.
                ShowExportFailed("The export could not be written.", ex);
            }

            // Update the user interface on the main thread
            this.Dispatcher.Invoke(new Action(() =>
            {
                // Runs after both success and failure of the write.
                SetStaffUiState(true);
            }));
        }

        /// <summary>
        /// Toggles every create button and the non-teaching inputs together.
        /// </summary>
        private void SetStaffUiState(bool state)
        {
            button_pupil_create.IsEnabled = state;
            button_tstaff_create.IsEnabled = state;
            button_staff_create.IsEnabled = state;
            checkBox_useStaffChosenForename.IsEnabled = state;
            checkBox_useStaffChosenSurname.IsEnabled = state;
            button_staff_file.IsEnabled = state;
            control_staff_username.IsEnabled = state;
        }
        #endregion
        #region StaffFileSelector
        /// <summary>
        /// Picker for the non-teaching path; Cancel keeps the current text.
        /// </summary>
        private void button_staff_file_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = textBox_staff_file.Text;
            dialog.DefaultExt = ".csv";
            dialog.Filter = "CSV Files|*.csv";

            bool? dialogResult = dialog.ShowDialog();
            if (dialogResult.HasValue && dialogResult.Value)
            {
                textBox_staff_file.Text = dialog.FileName;
            }
        }
        #endregion

        #region Username helper functions
        /// <summary>
        /// Returns the base name if it is unused, else the first free name with a numbered suffix,
        /// and adds the result to takenNames, so the caller's list grows with each call. Example:
        /// with "a.b" and "a.b001" taken, "a.b" is taken, then "a.b001" is taken, then "a.b002" is
        /// free, so it is returned and added.
        /// </summary>
        private string GenerateUniqueUsername(List<string> takenNames, string username)
        {
            // Set only when a free name is found, which ends the loop.
            bool gotName = false;

            int i = 0;
            // The first try uses no suffix.
            string postfix = string.Empty;

            do
            {
                // List.Contains uses default string equality, so the check is case-sensitive:
                // "A.b" does not clash with "a.b".
                if (takenNames.Contains(username + postfix))
                {
                    i++;
                    // PadLeft only pads: 1 gives "001" and 42 gives "042", while 1000 stays
                    // "1000".
                    postfix = i.ToString().PadLeft(3, '0');
                }
                else
                {
                    gotName = true;
                    // The base is changed only once a free suffix is found, so each try tests the
                    // base plus one suffix.
                    username += postfix;
                    // Recording the name here makes the next duplicate skip it.
                    takenNames.Add(username);
                }
            }
            while (!gotName);

            // An empty base name is returned as is the first time and as "001" the next time.
            return username;
        }
        #endregion
    }
}
