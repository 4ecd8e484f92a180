/*
 * Shows all staff and student users in a grid, each paired with their photo where one exists, and
 * previews the photo of the selected user. A refresh click starts a worker thread that runs the
 * extract tests, fills two photo maps keyed by Id, and then goes through each user group. Each
 * user is wrapped in a UserNode, and a PhotoNode is attached when the user's Id matches a photo.
 * The photo maps must be filled before the user passes, because matching only looks them up. The
 * finished list is bound to the grid on the UI thread, and the status window and disabled controls
 * cover the whole load.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.TreeNodes;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace VelmeRia.Controls.Diagnostic
{
    public partial class Photos : DiagnosticsTab
    {
        /// <summary>
        /// Handed to the grid as its ItemsSource. Staff nodes come first, then students, in the
        /// group order of the load passes.
        /// </summary>
        private List<UserNode> userNodes = new List<UserNode>();
        /// <summary>
        /// Staff and student photos are kept in separate maps. A staff Id is only matched against
        /// staff photos and a student Id against student photos, even if the same Id string appears
        /// in both.
        /// </summary>
        private Dictionary<string, Photo> userStaffPhotos = new Dictionary<string, Photo>();
        private Dictionary<string, Photo> userStudentPhotos = new Dictionary<string, Photo>();

        public Photos()
        {
            this.InitializeComponent();
        }

        protected override void _Initialise()
        {
        }

        protected override void _SetUiState(bool isEnabled)
        {
            button_refresh.IsEnabled = isEnabled;
            data_grid_photos.IsEnabled = isEnabled;
        }

        private void button_refresh_Click(object sender, EventArgs e)
        {
            // The load runs off the UI thread so the extract calls do not block it. The thread is
            // stored in WorkerThread, which the base tab holds.
            WorkerThread = new Thread(LoadPhotos);
            WorkerThread.Start();
        }

        private void LoadPhotos()
        {
            try
            {
                statusWindow.Update("Please Wait...", "Loading Photos");
                statusWindow.Show();
                SetUiState(false);

                // The photo maps are reused, so they are emptied before reloading. Otherwise Add
                // below would throw on Ids left from the previous load. The node list is replaced,
                // not cleared, because the grid stays bound to the old one until the new one is set.
                userStaffPhotos.Clear();
                userStudentPhotos.Clear();
                userNodes = new List<UserNode>();

                // Order matters here. LoadStaff and LoadStudents only look photos up by Id, so a
                // user matched before its photo map was filled would get no PhotoNode.
                LoadStaffPhotos();
                LoadStudentPhotos();
                LoadStaff();
                LoadStudents();
                AddDataToItemsSource();
            }
            catch (System.Threading.ThreadAbortException)
            {
                // An aborted worker thread ends the load quietly, and the finally block still
                // hides the status window and re-enables the controls.
                return;
            }
            finally
            {
                // Runs on success, on abort, and before any other exception propagates, so the tab
                // is not left disabled.
                statusWindow.Hide();
                SetUiState(true);
            }
        }

        /// <summary>
        /// Users with no matching photo still get a node with PhotoNode left null, so the grid
        /// lists every user. A user found in two source groups gets one node per group.
        /// </summary>
        private void AddUsersToListWithPhoto(List<User> source, List<UserNode> target, Dictionary<string, Photo> photos)
        {
            foreach (User user in source)
            {
                statusWindow.Describe(user.Id);

                var userNode = new UserNode(user);
                if (photos.ContainsKey(user.Id))
                {
                    userNode.PhotoNode = new PhotoNode(photos[user.Id]);
                }

                target.Add(userNode);
            }
        }

        private void LoadStaff()
        {

            statusWindow.Update("Please Wait...", "Loading Staff");
            Backend.TestsBasic.TestExtractStaffAll.ExecuteTest();

            // Each group is skipped when its dictionary is null. Values.Cast<User>() turns the
            // group's typed values into the common User list that the helper takes.
            if (Backend.TestsBasic.StaffNonTeaching != null) AddUsersToListWithPhoto(Backend.TestsBasic.StaffNonTeaching.Values.Cast<User>().ToList(), userNodes, userStaffPhotos);
            if (Backend.TestsBasic.StaffSupplyTeachers != null) AddUsersToListWithPhoto(Backend.TestsBasic.StaffSupplyTeachers.Values.Cast<User>().ToList(), userNodes, userStaffPhotos);
            if (Backend.TestsBasic.StaffTeaching != null) AddUsersToListWithPhoto(Backend.TestsBasic.StaffTeaching.Values.Cast<User>().ToList(), userNodes, userStaffPhotos);
        }

        private void LoadStudents()
        {
            statusWindow.Update("Please Wait...", "Loading Students");
            Backend.TestsBasic.TestExtractStudentsAll.ExecuteTest();

            statusWindow.Update("Please Wait...", "Matching Students to Photos");
            if (Backend.TestsBasic.StudentsActive != null) AddUsersToListWithPhoto(Backend.TestsBasic.StudentsActive.Values.Cast<User>().ToList(), userNodes, userStudentPhotos);
            if (Backend.TestsBasic.StudentsDualReg != null) AddUsersToListWithPhoto(Backend.TestsBasic.StudentsDualReg.Values.Cast<User>().ToList(), userNodes, userStudentPhotos);
            if (Backend.TestsBasic.StudentsGuest != null) AddUsersToListWithPhoto(Backend.TestsBasic.StudentsGuest.Values.Cast<User>().ToList(), userNodes, userStudentPhotos);
            if (Backend.TestsBasic.StudentsLeavers != null) AddUsersToListWithPhoto(Backend.TestsBasic.StudentsLeavers.Values.Cast<User>().ToList(), userNodes, userStudentPhotos);
            if (Backend.TestsBasic.StudentsPre != null) AddUsersToListWithPhoto(Backend.TestsBasic.StudentsPre.Values.Cast<User>().ToList(), userNodes, userStudentPhotos);
        }

        private void LoadStaffPhotos()
        {
            statusWindow.Update("Please Wait...", "Loading Staff Photos");
            Backend.TestsBasic.TestExtractPhotosStaff.ExecuteTest();

            statusWindow.Update("Please Wait...", "Matching Staff to Photos");
            // A null photo set leaves the map empty, so every staff node later has no photo
            // instead of the load failing.
            if (Backend.TestsBasic.PhotosStaff == null)
            {
                return;
            }

            foreach (Photo photo in Backend.TestsBasic.PhotosStaff.Values)
            {
                // Dictionary.Add throws on a repeated photo Id, which ends the load through the
                // finally block.
                userStaffPhotos.Add(photo.Id, photo);
            }
        }

        private void LoadStudentPhotos()
        {
            statusWindow.Update("Please Wait...", "Loading Student Photos");
            Backend.TestsBasic.TestExtractPhotosStudents.ExecuteTest();

            if (Backend.TestsBasic.PhotosStudent == null)
            {
                return;
            }

            foreach (Photo photo in Backend.TestsBasic.PhotosStudent.Values)
            {
                userStudentPhotos.Add(photo.Id, photo);
            }
        }

        private void AddDataToItemsSource()
        {
            // Called from the worker thread, so it calls itself again through Dispatcher.Invoke to
            // touch the grid on the UI thread. Invoke blocks until the binding is done.
            if (this.Dispatcher.CheckAccess())
            {
                data_grid_photos.ItemsSource = userNodes;
                data_grid_photos.Items.Refresh();
            }
            else
            {
                this.Dispatcher.Invoke(() => { AddDataToItemsSource(); });
            }
        }

        private void data_grid_photos_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Acts only on a single newly selected UserNode. A multi-selection or any other item
            // type leaves the preview unchanged.
            if (e.AddedItems != null && e.AddedItems.Count == 1 && e.AddedItems[0].GetType() == typeof(UserNode))
            {
                UserNode userNode = (UserNode)e.AddedItems[0];
                // A user without a photo gets an uninitialised BitmapImage, so the previous user's
                // photo does not stay on screen.
                BitmapImage bi = new BitmapImage();

                if (userNode.PhotoNode != null)
                {
                    // The whole file is read into memory and decoded from a MemoryStream, not from
                    // the file path. ReadAllBytes throws if the file is missing.
                    byte[] photoArray = File.ReadAllBytes(userNode.PhotoNode.Photo.LocalFilename);

                    bi.BeginInit();
                    bi.StreamSource = new MemoryStream(photoArray);
                    bi.EndInit();
                }

                image_photo.Stretch = System.Windows.Media.Stretch.Uniform;
                image_photo.Source = bi;
            }
        }
    }
}
