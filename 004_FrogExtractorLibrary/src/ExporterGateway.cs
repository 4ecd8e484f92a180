/*
 * Sends a school's prepared extract files to a remote service and records when each kind of export
 * last succeeded or failed. GetCurrent picks a versioned exporter from the school's endpoint, and
 * each public method takes that exporter back as its first argument. The Run methods log a
 * separator and a heading, then hand off to a private worker. Each worker builds paths under the
 * installation's Extracts folder, in a subfolder named by the school's Guid. Errors are caught and
 * logged per school instead of being thrown, and the timestamps in school.Logs hold the outcome.
 */
using FrogExtractorLibrary.Data.Timetables;
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Exporters;
using FrogExtractorLibrary.Extractors;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;

namespace FrogExtractorLibrary
{   
    /// <summary>
    /// Single shared dispatcher; all exports go through the instance returned by Instance.
    /// </summary>
    class ExporterGateway
    {
        /// <summary>
        /// Created lazily by Instance and never replaced, so it lives for the rest of the process.
        /// </summary>
        static ExporterGateway instance = null;

        Controller controller = null;

        ExporterGateway(Controller controller)
     
        {
            this.controller = controller;
        }

        /// <summary>
        /// The first call's controller is kept for the life of the process; later calls return that
        /// same object and ignore the controller they pass.
        /// </summary>
        public static ExporterGateway Instance(Controller controller)
        {
            if (ExporterGateway.instance == null)
            {
               ExporterGateway.instance = new ExporterGateway(controller);
            }

            return ExporterGateway.instance;
        }

        /// <summary>
        /// Maps the school's endpoint to an exporter version: IAmLearning gives V3 and FrogOS gives
        /// V2. Any other endpoint value falls through to V1, so a new enum member would silently
        /// use V1.
        /// </summary>
        public IExporterGateway GetCurrent(School school)
        {
            if (school.EndPoint == EndPoint.IAmLearning)
            {
                return Exporters.V3.ExporterGateway.Instance(controller);
            }
            else if (school.EndPoint == EndPoint.FrogOS)
            {
                return Exporters.V2.ExporterGateway.Instance(controller);
            }
            else
            {
                return Exporters.V1.ExporterGateway.Instance(controller);
            }
        }

        /// <summary>
        /// Logging happens before the export, so the heading appears even if the export then fails;
        /// the outcome is recorded inside BasicExport.
        /// </summary>
        public void RunBasicExport(IExporterGateway exporter_gateway, School school)
        {
            controller.Logs().LogLine(school, "-");
            controller.Logs().LogInfo(school, "Basic Export (" + school.Name + ")");
            BasicExport(exporter_gateway, school);
        }

        /// <summary>
        /// The from and to dates only reach the log text here; the worker sends the attendance
        /// files already on disk.
        /// </summary>
        public void RunAttendanceRegistrationExport(IExporterGateway exporter_gateway, Extract extract, DateTime from, DateTime to)
        {
            controller.Logs().LogLine(extract.School, "-");
            controller.Logs().LogInfo(extract.School, "Attendance Registration Export (" + extract.School.Name + ") From: " + from.ToString() + " To: " + to.ToString());
            AttendanceRegistrationExport(exporter_gateway, extract, from, to);
        }

        public void RunAttendanceLessonExport(IExporterGateway exporter_gateway, Extract extract, DateTime from, DateTime to)
        {
            controller.Logs().LogLine(extract.School, "-");
            controller.Logs().LogInfo(extract.School, "Attendance Lesson Export (" + extract.School.Name + ") From: " + from.ToString() + " To: " + to.ToString());
            AttendanceLessonExport(exporter_gateway, extract, from, to);
        }

        /// <summary>
        /// Unlike the attendance runs, the heading omits the date range, though the range is still
        /// passed on.
        /// </summary>
        public void RunBehaviourExport(IExporterGateway exporter_gateway, Extract extract, DateTime from, DateTime to)
        {
            controller.Logs().LogLine(extract.School, "-");
            controller.Logs().LogInfo(extract.School, "Behaviour Export (" + extract.School.Name + ")");
            BehaviourExport(exporter_gateway, extract, from, to);
        }

        public void RunAssessmentExport(IExporterGateway exporter_gateway, Extract extract, DateTime from, DateTime to)
        {
            controller.Logs().LogLine(extract.School, "-");
            controller.Logs().LogInfo(extract.School, "Assessment Export (" + extract.School.Name + ")");
            AssessmentExport(exporter_gateway, extract, from, to);
        }

        /// <summary>
        /// Reads the list of staff photos from photos_staff.xml and exports each one separately. If
        /// the file is missing, it logs an error, stamps LastFailure and returns. Photo failures
        /// are caught one at a time, so one bad photo does not stop the rest. This method sets no
        /// LastSuccess.
        /// </summary>
        public void PhotosStaffExport(IExporterGateway exporter_gateway, School school)
        {
            XmlSerializer<List<Photo>> serializer = new XmlSerializer<List<Photo>>();
            List<Photo> photos;

            string filename = Path.Combine(controller.InstallationPath(), "Extracts", school.Guid.ToString(), "photos_staff.xml");
            if (!File.Exists(filename))
            {
                controller.Logs().LogError(school, "Could not find file '" + filename + "'.");
                school.Logs.PhotosStaff.LastFailure = DateTime.Now;
                return;
            }

            // Read and deserialization errors are not caught here, so they reach the caller
            // without touching the failure timestamp.
            using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                photos = serializer.Deserialize(stream);
            }

            int count = 0;
            foreach (Photo photo in photos)
            {
                try
                {
                    controller.Logs().LogInfo(school, exporter_gateway.ExportPhoto(school, photo));
                }
                catch (Exception exception)
                {
                    controller.Logs().LogError(school, exception.Message);
                    // Counts failed photos; only whether the count is above zero matters below.
                    count++;
                }
            }

            controller.Logs().LogLine(school, "-");
            // A run where some photos fail and others succeed still counts as a failure.
            if (count > 0)
            {
                school.Logs.PhotosStaff.LastFailure = DateTime.Now;
            }
        }

        /// <summary>
        /// Same flow as the staff photos, but it reads photos_students.xml and writes to the
        /// PhotosStudents log slot.
        /// </summary>
        public void PhotosStudentsExport(IExporterGateway exporter_gateway, School school)
        {
            XmlSerializer<List<Photo>> serializer = new XmlSerializer<List<Photo>>();
            List<Photo> photos;

            string filename = Path.Combine(controller.InstallationPath(), "Extracts", school.Guid.ToString(), "photos_students.xml");
            if (!File.Exists(filename))
            {
                controller.Logs().LogError(school, "Could not find file '" + filename + "'.");
                school.Logs.PhotosStudents.LastFailure = DateTime.Now;
                return;
            }

            using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                photos = serializer.Deserialize(stream);
            }

            int count = 0;
            foreach (Photo photo in photos)
            {
                try
                {
                    controller.Logs().LogInfo(school, exporter_gateway.ExportPhoto(school, photo));
                }
                catch (Exception exception)
                {
                    controller.Logs().LogError(school, exception.Message);
                    count++;
                }
            }

            controller.Logs().LogLine(school, "-");
            if (count > 0)
            {
                school.Logs.PhotosStudents.LastFailure = DateTime.Now;
            }
        }

        /// <summary>
        /// Exports the documents listed in documents.xml. PDFs go as they are; other files go only
        /// if the PDF converter says it can convert them. Files that fit neither case are skipped
        /// without being counted as failures. The converter is quit at the end, so it is started
        /// lazily by the calls in the loop.
        /// </summary>
        public void DocumentsExport(IExporterGateway exporter_gateway, School school)
        {
            XmlSerializer<List<Data.Document>> serializer = new XmlSerializer<List<Data.Document>>();
            List<Data.Document> documents;

            string filename = Path.Combine(controller.InstallationPath(), "Extracts", school.Guid.ToString(), "documents.xml");
            if (!File.Exists(filename))
            {
                controller.Logs().LogError(school, "Could not find file '" + filename + "'.");
                school.Logs.Documents.LastFailure = DateTime.Now;
                return;
            }

            using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
            {
                documents = serializer.Deserialize(stream);
            }

            int count = 0;
            foreach (Data.Document document in documents)
            {
                bool export_document = false;

                // The MIME type is read from the file's extension through the registry, not from
                // the file's contents.
                FileInfo file = new FileInfo(document.LocalFilename);

                // Import all PDF documents without conversion.

                if (file.GetMimeTypeFromFileUsingExtension() == PdfConverter.PdfContentType)
                {
                    export_document = true;
                }

                // Import all other readable documents after converting to PDF.

                else if (PdfConverter.Instance.CanConvert(document.LocalFilename))
                {
                    export_document = true;
                }

                // Export the document.

                if (export_document == true)
                {
                    try
                    {
                        // Each document is logged and caught on its own, as with photos, so the
                        // loop goes on after a failure.
                        controller.Logs().LogInfo(school, exporter_gateway.ExportDocument(school, document));
                    }
                    catch (Exception exception)
                    {
                        controller.Logs().LogError(school, exception.Message);
                        count++;
                    }
                }
            }

            controller.Logs().LogLine(school, "-");
            if (count > 0)
            {
                // As with photos, a partial failure stamps LastFailure and nothing sets
                // LastSuccess.
                school.Logs.Documents.LastFailure = DateTime.Now;
            }

            // Quit PDF converter.

            PdfConverter.Instance.Quit();
        }

        /// <summary>
        /// Sends throw.xml tagged as the Throw extract type; success and failure times are set on
        /// mutually exclusive paths.
        /// </summary>
        void BasicExport(IExporterGateway exporter_gateway, School school)
        {
            try
            {
                // ExportXmlDocument returns a message string, which is logged as info. The int
                // cast sends the enum's number as the type tag.
                controller.Logs().LogInfo(school, exporter_gateway.ExportXmlDocument(school, Path.Combine(controller.InstallationPath(), "Extracts", school.Guid.ToString(), "throw.xml"), (int)ExtractType.Throw));
                school.Logs.Basic.LastSuccess = DateTime.Now;
            }
            catch (Exception exception)
            {
                controller.Logs().LogError(school, exception.Message);
                school.Logs.Basic.LastFailure = DateTime.Now;
            }
        }

        /// <summary>
        /// When the exporter wants multiple files, each file in extract.BehaviourFiles is sent by
        /// name from the school's extract folder; otherwise the single behaviour.xml is sent. One
        /// try covers the whole loop, so the first failing file stops the rest. Earlier files will
        /// already have updated LastSuccess, so one run can set both timestamps.
        /// </summary>
        void BehaviourExport(IExporterGateway exporter_gateway, Extract extract, DateTime from, DateTime to)
        {
            try
            {
                if (exporter_gateway.ExportAsMultipleFiles())
                {
                    foreach (FileInfo file in extract.BehaviourFiles)
                    {
                        // Only file.Name is used: the file is always sent from the school's
                        // Extracts folder, whatever directory the FileInfo points to.
                        controller.Logs().LogInfo(extract.School, exporter_gateway.ExportXmlDocument(extract.School, Path.Combine(controller.InstallationPath(), "Extracts", extract.School.Guid.ToString(), file.Name), (int)ExtractType.Behaviour));
                        extract.School.Logs.Behaviour.LastSuccess = DateTime.Now;
                    }
                }
                else
                {
                    controller.Logs().LogInfo(extract.School, exporter_gateway.ExportXmlDocument(extract.School, Path.Combine(controller.InstallationPath(), "Extracts", extract.School.Guid.ToString(), "behaviour.xml"), (int)ExtractType.Behaviour));
                    extract.School.Logs.Behaviour.LastSuccess = DateTime.Now;
                }

            }
            catch (Exception exception)
            {
                controller.Logs().LogError(extract.School, exception.Message);
                extract.School.Logs.Behaviour.LastFailure = DateTime.Now;
            }
        }

        /// <summary>
        /// Same pattern as BehaviourExport, using AssessmentFiles, or assessment_base.xml when sent
        /// as a single file.
        /// </summary>
        void AssessmentExport(IExporterGateway exporter_gateway, Extract extract, DateTime from, DateTime to)
        {
            try
            {
                if (exporter_gateway.ExportAsMultipleFiles())
                {
                    foreach (FileInfo file in extract.AssessmentFiles)
                    {
                        controller.Logs().LogInfo(extract.School, exporter_gateway.ExportXmlDocument(extract.School, Path.Combine(controller.InstallationPath(), "Extracts", extract.School.Guid.ToString(), file.Name), (int)ExtractType.Assessment));
                        extract.School.Logs.Assessment.LastSuccess = DateTime.Now;
                    }
                }
                else
                {
                    controller.Logs().LogInfo(extract.School, exporter_gateway.ExportXmlDocument(extract.School, Path.Combine(controller.InstallationPath(), "Extracts", extract.School.Guid.ToString(), "assessment_base.xml"), (int)ExtractType.Assessment));
                    extract.School.Logs.Assessment.LastSuccess = DateTime.Now;
                }
            }
            catch (Exception exception)
            {
                controller.Logs().LogError(extract.School, exception.Message);
                extract.School.Logs.Assessment.LastFailure = DateTime.Now;
            }
        }

        /// <summary>
        /// Same pattern, using AttendanceRegFiles or attendance_reg.xml, tagged as Attendance_Reg.
        /// </summary>
        void AttendanceRegistrationExport(IExporterGateway exporter_gateway, Extract extract, DateTime from, DateTime to)
        {
            try
            {
                if (exporter_gateway.ExportAsMultipleFiles())
                {
                    foreach (FileInfo file in extract.AttendanceRegFiles)
                    {
                        controller.Logs().LogInfo(extract.School, exporter_gateway.ExportXmlDocument(extract.School, Path.Combine(controller.InstallationPath(), "Extracts", extract.School.Guid.ToString(), file.Name), (int)ExtractType.Attendance_Reg));
                        extract.School.Logs.AttendanceRegistration.LastSuccess = DateTime.Now;
                    }
                }
                else
                {
                    controller.Logs().LogInfo(extract.School, exporter_gateway.ExportXmlDocument(extract.School, Path.Combine(controller.InstallationPath(), "Extracts", extract.School.Guid.ToString(), "attendance_reg.xml"), (int)ExtractType.Attendance_Reg));
                    extract.School.Logs.AttendanceRegistration.LastSuccess = DateTime.Now;
                }
            }
            catch (Exception exception)
            {
                controller.Logs().LogError(extract.School, exception.Message);
                extract.School.Logs.AttendanceRegistration.LastFailure = DateTime.Now;
            }
        }

        /// <summary>
        /// Same pattern, using AttendanceLessonFiles or attendance_lesson.xml, tagged as
        /// Attendance_Lesson.
        /// </summary>
        void AttendanceLessonExport(IExporterGateway exporter_gateway, Extract extract, DateTime from, DateTime to)
        {
            try
            {
                if (exporter_gateway.ExportAsMultipleFiles())
                {
                    foreach (FileInfo file in extract.AttendanceLessonFiles)
                    {
                        controller.Logs().LogInfo(extract.School, exporter_gateway.ExportXmlDocument(extract.School, Path.Combine(controller.InstallationPath(), "Extracts", extract.School.Guid.ToString(), file.Name), (int)ExtractType.Attendance_Lesson));
                        extract.School.Logs.AttendanceLesson.LastSuccess = DateTime.Now;
                    }
                }
                else
                {
                    controller.Logs().LogInfo(extract.School, exporter_gateway.ExportXmlDocument(extract.School, Path.Combine(controller.InstallationPath(), "Extracts", extract.School.Guid.ToString(), "attendance_lesson.xml"), (int)ExtractType.Attendance_Lesson));
                    extract.School.Logs.AttendanceLesson.LastSuccess = DateTime.Now;
                }
            }
            catch (Exception exception)
            {
                controller.Logs().LogError(extract.School, exception.Message);
                extract.School.Logs.AttendanceLesson.LastFailure = DateTime.Now;
            }
        }

        /// <summary>
        /// The file name comes from the lower-cased enum name, so ExtractType.Behaviour reads
        /// behaviour_exceptions.xml. The type tag is always Exception, whatever type is passed.
        /// Failures are only logged; no timestamp is touched.
        /// </summary>
        void ExceptionExport(IExporterGateway exporter_gateway, School school, ExtractType type)
        {
            try
            {
                controller.Logs().LogInfo(school, exporter_gateway.ExportXmlDocument(school, Path.Combine(controller.InstallationPath(), "Extracts", school.Guid.ToString(), type.ToString().ToLower() + "_exceptions.xml"), (int)ExtractType.Exception));
            }
            catch (Exception exception)
            {
               controller.Logs().LogError(school, exception.Message);
            }
        }
    }
}
