/*
 * Turns raw photo bytes from a subclass into image files on disk, one Photo record per image. The
 * staff and student subclasses fix the folder type and gate extraction on the school's end point.
 * Each extraction call writes files under the installation path before it returns the records.
 */
using System;
using System.Collections.Generic;

using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Settings;

using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace FrogExtractorLibrary.Gateways.Users.Photos
{
    public abstract class PhotosGateway : Gateway
    {
        /// <summary>
        /// Keys become both the Photo id and the file name stem; values are the raw encoded image
        /// bytes.
        /// </summary>
        public abstract Dictionary<string, byte[]> _ExtractPhotosData(School school);

        protected abstract bool _Has();

        protected PhotosGateway(Controller controller) : base(controller) { }

        /// <summary>
        /// Creates the target folder first, then decodes each entry and saves it as
        /// "&lt;ident&gt;.&lt;format&gt;". For example, PNG bytes under key "42" with ImageFormat's
        /// usual ToString give "42.Png". A byte array the decoder or GetImageFormat rejects throws
        /// and stops the whole loop, with earlier files already written.
        /// </summary>
        public List<Photo> _ExtractPhotos(School school, string type)
        {            
            string folder = Folder(school, type);

            List<Photo> output = new List<Photo>();

            Dictionary<string, byte[]> output_data = _ExtractPhotosData(school);
            foreach (string ident in output_data.Keys)
            {
                using (Image image = new Bitmap(new MemoryStream(output_data[ident])))
                {
                    // Entries with a zero width or height produce no file and no Photo.
                    if (image.Width > 0 && image.Height > 0)
                    {
                        ImageFormat format = GetImageFormat(output_data[ident]);
                        string filename = String.Format("{0}.{1}", ident, format.ToString());

                        var file_path = Path.Combine(folder, filename);

                        // The decoded image is copied into a new Bitmap, and that copy is saved in
                        // the format detected from the original bytes.
                        using (Bitmap bitmap = new Bitmap(image))
                        {
                            bitmap.Save(file_path, format);
                        }

                        Photo photo = new Photo();
                        photo.Id = ident;
                        photo.LocalFilename = file_path;

                        output.Add(photo);
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Path is &lt;installation&gt;/Extracts/&lt;school guid&gt;/Photos/&lt;type&gt;;
        /// CreateDirectory also builds any missing parent folders.
        /// </summary>
        private string Folder(School school, string type)
        {
            var folder_path = Path.Combine(controller.InstallationPath(), "Extracts", school.Guid.ToString(), "Photos", type);
            if (!Directory.Exists(folder_path))
            {
                Directory.CreateDirectory(folder_path);
            }

            return folder_path;
        }

        /// <summary>
        /// Picks the save format from the leading bytes. Each &amp;&amp; chain stops at its first
        /// mismatch, so only the bytes a check reaches are read. An array too short for a check
        /// that reaches past its end throws.
        /// </summary>
        private ImageFormat GetImageFormat(byte[] imageBytes)
        {
            if ((imageBytes[0] == 0x47) && (imageBytes[1] == 0x49) && (imageBytes[2] == 0x46))
            {
                return ImageFormat.Gif;
            }
            else if ((imageBytes[0] == 0xff) && (imageBytes[1] == 0xd8) && (imageBytes[2] == 0xff) && (imageBytes[3] == 0xe0) &&
                     (imageBytes[6] == 0x4a) && (imageBytes[7] == 0x46) && (imageBytes[8] == 0x49) && (imageBytes[9] == 0x46) && (imageBytes[10] == 0x00))
            {
                return ImageFormat.Jpeg;
            }
            else if ((imageBytes[0] == 0xff) && (imageBytes[1] == 0xd8) && (imageBytes[2] == 0xff))
            {
                return ImageFormat.Jpeg;
            }           
            else if ((imageBytes[0] == 0x89) && (imageBytes[1] == 0x50) && (imageBytes[2] == 0x4e) && (imageBytes[3] == 0x47) && (imageBytes[4] == 0x0d) && (imageBytes[5] == 0x0a) && (imageBytes[6] == 0x1a) && (imageBytes[7] == 0x0a))
            {
                return ImageFormat.Png;
            }
            else
            {
                throw new Exception("Unrecognised file signature.");
            }
        }
    }

    public abstract class StaffGateway : PhotosGateway
    {
        protected StaffGateway(Controller controller) : base(controller) { }

        /// <summary>
        /// Staff photos are available only when the end point is Frog3, a narrower rule than for
        /// supply teachers.
        /// </summary>
        public bool Has(School school)
        {
            return (school.EndPoint == EndPoint.Frog3 && _Has());
        }

        /// <summary>
        /// Calls the extraction directly, so it skips the Has check and still writes the photo
        /// files.
        /// </summary>
        public int TestPhotos(School school)
        {
            return _ExtractPhotos(school).Count;
        }

        /// <summary>
        /// Fixes the folder type to "Staff" and forwards to the shared two-argument overload.
        /// </summary>
        public List<Photo> _ExtractPhotos(School school)
        {
            return _ExtractPhotos(school, "Staff");
        }

        /// <summary>
        /// When an id repeats, the first photo is kept and later ones are dropped. Unavailable
        /// schools get NotAvailableException.
        /// </summary>
        internal Dictionary<string, Photo> ExtractPhotos(School school)
        {
            if (Has(school))
            {
                var photos = _ExtractPhotos(school);

                var dict = new Dictionary<string, Photo>();
                foreach (var photo in photos)
                {
                    if (!dict.ContainsKey(photo.Id))
                    {
                        dict.Add(photo.Id, photo);
                    }
                }

                return dict;
            }

            throw new NotAvailableException();
        }

    }

    public abstract class StudentsGateway : PhotosGateway
    {
        protected StudentsGateway(Controller controller) : base(controller) { }

        /// <summary>
        /// Pupil photos are available only for end point Frog3.
        /// </summary>
        public bool Has(School school)
        {
            return (school.EndPoint == EndPoint.Frog3 && _Has());
        }

        /// <summary>
        /// Like the staff version, this counts by extracting and writing files without checking
        /// Has.
        /// </summary>
        public int TestPhotos(School school)
        {
            return _ExtractPhotos(school).Count;
        }

        /// <summary>
        /// Fixes the folder type to "Students", so files land in a separate folder from staff
        /// photos of the same school.
        /// </summary>
        public List<Photo> _ExtractPhotos(School school)
        {
            return _ExtractPhotos(school, "Students");
        }

        /// <summary>
        /// Keeps the first photo for each id; throws NotAvailableException when Has is false.
        /// </summary>
        internal Dictionary<string, Photo> ExtractPhotos(School school)
        {
            if (Has(school))
            {
                var photos = _ExtractPhotos(school);

                var dict = new Dictionary<string, Photo>();
                foreach (var photo in photos)
                {
                    if (!dict.ContainsKey(photo.Id))
                    {
                        dict.Add(photo.Id, photo);
                    }
                }

                return dict;
            }

            throw new NotAvailableException();
        }

    }

}
