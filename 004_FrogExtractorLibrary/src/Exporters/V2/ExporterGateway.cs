using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Settings;
using System.IO;

namespace FrogExtractorLibrary.Exporters.V2
{
    /// <summary>
    /// Exporter for FrogOS: sends the several files the V2 extractor writes per section, and
    /// prefixes photo ids with the user kind the way the V2 extract writes user ids.
    /// </summary>
    public class ExporterGateway : V1.ExporterGateway
    {
        private static ExporterGateway instance;

        protected ExporterGateway(Controller controller) : base(controller)
        {
        }

        public static new ExporterGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new ExporterGateway(controller);
            }

            return instance;
        }

        public override bool ExportAsMultipleFiles()
        {
            return true;
        }

        /// <summary>
        /// "s" for students, "t" for teaching staff and "n" for other staff, then the school prefix
        /// and the MIS id. Photos of students are saved under Photos\Students; a member of staff is
        /// teaching when the platform knows the "t" id.
        /// </summary>
        protected override string PhotoExternalId(School school, Photo photo)
        {
            string id = school.FrogIDPrefix(controller.IncludeFrogPrefix) + photo.Id;

            if (new FileInfo(photo.LocalFilename).Directory.Name == "Students")
            {
                return "s" + id;
            }

            return (UserUuid(school, "t" + id) != null ? "t" : "n") + id;
        }
    }
}
