/*
 * Uploads one extract run to the remote platform through the school's API client. PreNewExtract
 * opens a session and stores its uuid on the School object; ExportXmlDocument tags each file with
 * that uuid, and PostNewExtract closes the session with a success flag and a message. Photos and
 * documents are sent on their own requests keyed by external ids. Every reply goes through Check,
 * so a non-zero status stops the calling method with an exception before any later step runs. The
 * gateway itself holds only the controller; the session state lives on the school, so each
 * school's calls must follow the order open, upload, close.
 */
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Settings;
using System;
using System.IO;
using Requests = LanroMex.Fdp.Request.Requests;
using Responses = LanroMex.Fdp.Response.Responses;

namespace FrogExtractorLibrary.Exporters.V1
{
    /// <summary>
    /// Sends extract files, photos and documents to the school's platform through its API server,
    /// all within the extract session that PreNewExtract opens. A reply with a non-zero status
    /// code throws with the platform's message. V2 and V3 differ only in file mode and photo ids.
    /// </summary>
    public class ExporterGateway : IExporterGateway
    {
        /// <summary>
        /// There is one shared instance per process for this class. The subclasses declare their
        /// own fields, so each version keeps its own singleton.
        /// </summary>
        private static ExporterGateway instance;
        /// <summary>
        /// The controller supplies the installation path and the prefix setting that ExportDocument
        /// and PhotoExternalId use to build paths and ids.
        /// </summary>
        protected Controller controller;

        protected ExporterGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Later calls return the existing instance and ignore the controller they pass in.
        /// </summary>
        public static ExporterGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new ExporterGateway(controller);
            }

            return instance;
        }

        /// <summary>
        /// Returns false here. V2 overrides this to return true, and V3 overrides it back to false.
        /// </summary>
        public virtual bool ExportAsMultipleFiles()
        {
            return false;
        }

        /// <summary>
        /// Opens the session; its uuid is kept on the school for the uploads that follow.
        /// </summary>
        public string PreNewExtract(School school, SchoolSchedule schedule)
        {
            Requests.MisSync.StartExtract request = new Requests.MisSync.StartExtract();
            request.Data.SchoolGuid = school.Guid;
            Responses.Extract response = school.ApiServer.MakeRequest(request);
            Check(response.Status);

            // The later uploads and PostNewExtract read this uuid, so PreNewExtract must succeed
            // before them. If Check throws, the school keeps whatever uuid it held before.
            school.CurrentFrogExtractUUID = response.Data.Uuid;
            return "Started extract " + response.Data.Uuid + ".";
        }

        public string PostNewExtract(School school, Exception exception)
        {
            // A null exception means the run succeeded, and it is reported with the message
            // Success. Otherwise the exception's message is sent with a false flag.
            if (exception == null)
            {
                return PostNewExtract(school, true, "Success");
            }

            return PostNewExtract(school, false, exception.Message);
        }

        public string PostNewExtract(School school, bool success, string message)
        {
            Requests.MisSync.FinishExtract request = new Requests.MisSync.FinishExtract();
            request.Data.SchoolGuid = school.Guid;
            // This is the uuid PreNewExtract stored. Without an earlier successful call it is
            // whatever value the school last held.
            request.Data.ExtractUuid = school.CurrentFrogExtractUUID;
            request.Data.Success = success;
            request.Data.Message = message;
            Responses.Boolean response = school.ApiServer.MakeRequest(request);
            Check(response.Status);

            return "Finished extract " + school.CurrentFrogExtractUUID + " (" + message + ").";
        }

        public string ExportXmlDocument(School school, string filePath, int throwNo)
        {
            Requests.MisSync.UploadExtract request = new Requests.MisSync.UploadExtract();
            request.Data.SchoolGuid = school.Guid;
            request.Data.ExtractUuid = school.CurrentFrogExtractUUID;
            // throwNo is passed through unchanged. ExtractorGateway's failure path passes the
            // integer value of ExtractType.Exception here.
            request.Data.ThrowNo = throwNo;
            // The mime type is fixed at text/xml whatever the file contains.
            request.Data.File.Mime = "text/xml";
            request.Data.File.Path = filePath;
            Responses.UploadedFile response = school.ApiServer.MakeRequest(request);
            Check(response.Status);

            return "Uploaded " + response.Data.Name + " (" + response.Data.Size + " bytes).";
        }

        public string ExportPhoto(School school, Photo photo)
        {
            Requests.MisSync.UploadPhoto request = new Requests.MisSync.UploadPhoto();
            request.Data.SchoolGuid = school.Guid;
            // PhotoExternalId is virtual, so a subclass can change the id format without changing
            // this method.
            request.Data.ExternalId = PhotoExternalId(school, photo);
            request.Data.Image = photo.ImageBase64String;
            Responses.UploadedPhoto response = school.ApiServer.MakeRequest(request);
            Check(response.Status);

            return "Uploaded photo " + response.Data.ExternalId + " (" + response.Data.Size + " bytes).";
        }

        /// <summary>
        /// The document's file is in the installation's Documents folder, where
        /// SaveDocumentLocally put it; anything but a PDF is converted first. It is filed for the
        /// student under its category, which is created when the platform lacks it, and replaces
        /// the platform's copy when the document id is already known there.
        /// </summary>
        public string ExportDocument(School school, Data.Document document)
        {
            // The local file name is resolved against the installation's Documents folder. The
            // extension test lowercases first, so a .PDF file is sent without conversion.
            FileInfo file = new FileInfo(Path.Combine(controller.InstallationPath(), "Documents", document.LocalFilename));
            string path = file.FullName;

            if (file.Extension.ToLower() != ".pdf")
            {
                // path becomes the converted file's path. A null result stops the export before
                // any request is sent.
                path = PdfConverter.Instance.Convert(path);
                if (path == null)
                {
                    throw new Exception("Could not convert '" + file.FullName + "' to PDF.");
                }
            }

            // Student external ids are s, then the school prefix, then the MIS id. For example, a
            // prefix ab and user 123 search for sab123.
            string user_uuid = UserUuid(school, "s" + school.FrogIDPrefix(controller.IncludeFrogPrefix) + document.UserId);
            if (user_uuid == null)
            {
                throw new Exception("User with MIS ID \"" + document.UserId + "\" does not exist on the platform.");
            }

            Requests.LinkedDocuments.Categories.GetByName category_request = new Requests.LinkedDocuments.Categories.GetByName();
            category_request.Data.Name = document.Category;
            Responses.LinkedDocumentCategory category = school.ApiServer.MakeRequest(category_request);
            // Any non-zero status from the lookup is treated as a missing category, and an import
            // is attempted. Only the import's status is checked.
            if (category.Status.Code != 0)
            {
                Requests.LinkedDocuments.Categories.Import category_import = new Requests.LinkedDocuments.Categories.Import();
                category_import.Data.Name = document.Category;
                category = school.ApiServer.MakeRequest(category_import);
                Check(category.Status);
            }

            // Asks whether the platform already holds a document with this external id. The answer
            // chooses between update and import below.
            Requests.LinkedDocuments.Exists exists_request = new Requests.LinkedDocuments.Exists();
            exists_request.Data.ExternalId = document.Id;
            Responses.LinkedDocumentExists exists = school.ApiServer.MakeRequest(exists_request);
            Check(exists.Status);

            // The same payload serves both update and import. The created and updated dates both
            // take LastModified, and the mime type is always PDF because non-PDF files were
            // converted above.
            LanroMex.Fdp.Request.Objects.LinkedDocuments.LinkedDocument data = new LanroMex.Fdp.Request.Objects.LinkedDocuments.LinkedDocument();
            data.ExternalId = document.Id;
            data.Name = document.LocalFilename;
            data.Description = document.Description;
            data.DateCreatedExternal = document.LastModified;
            data.DateUpdatedExternal = document.LastModified;
            data.UserUuid = user_uuid;
            data.CategoryUuid = category.Data.Uuid;
            data.File.Mime = PdfConverter.PdfContentType;
            data.File.Path = path;

            // Only an Exists value of exactly 1 leads to an update. Any other value imports a new
            // copy.
            if (exists.Data.Exists == 1)
            {
                Requests.LinkedDocuments.Update update = new Requests.LinkedDocuments.Update();
                update.Data = data;
                Check(school.ApiServer.MakeRequest(update).Status);

                return "Updated document " + document.LocalFilename + ".";
            }

            Requests.LinkedDocuments.Import import = new Requests.LinkedDocuments.Import();
            import.Data = data;
            Check(school.ApiServer.MakeRequest(import).Status);

            return "Imported document " + document.LocalFilename + ".";
        }

        /// <summary>
        /// The id the extract gave the user: the school prefix and the MIS id.
        /// </summary>
        protected virtual string PhotoExternalId(School school, Photo photo)
        {
            return school.FrogIDPrefix(controller.IncludeFrogPrefix) + photo.Id;
        }

        /// <summary>
        /// The platform uuid of the first user with this external id, or null when there is none.
        /// </summary>
        protected string UserUuid(School school, string external_id)
        {
            Requests.Users.Search request = new Requests.Users.Search();
            request.Data.ExternalId = external_id;
            Responses.Users response = school.ApiServer.MakeRequest(request);
            Check(response.Status);

            // A null list and an empty list both mean no such user. ExportDocument turns this null
            // into an exception.
            if (response.Data == null || response.Data.Count == 0)
            {
                return null;
            }

            // When several users share the external id, the first one in the returned order is
            // used.
            return response.Data.ToList()[0].Uuid;
        }

        /// <summary>
        /// A status code of 0 is the only success value. Any other code becomes an exception
        /// carrying the platform's message.
        /// </summary>
        protected static void Check(LanroMex.Api.Response.ResponseStatus status)
        {
            if (status.Code != 0)
            {
                throw new Exception(status.Message);
            }
        }
    }
}
