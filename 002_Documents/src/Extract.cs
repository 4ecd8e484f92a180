/*
 * Pulls student documents from the school's management data and publishes them as PDFs through the
 * school's API server. Program builds one Extract and calls PopulateFromArgs, then
 * PopulateSchoolSettings; every later method works against the school those two set. The category
 * and year filters from the arguments decide which categories, years and students are handled.
 * Each document is saved locally, turned into a PDF by a shared Word automation instance, and then
 * imported or updated remotely against a student UUID and a category UUID. The Word instance is
 * shared state: once a document has been opened, per-document cleanup restarts it, and CleanUp
 * quits it and empties the local Documents folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.IO;
//Frog
using LanroMex;
using LanroMex.Api.Request.Requests;
using LanroMex.Api.Response.Responses;
//SIMS Extractor
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Documents;
using FrogExtractorLibrary.Data.Groups;
using FrogExtractorLibrary.Logs.Console;
using FrogExtractorLibrary.Logs;
using FrogExtractorLibrary.Settings;
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary;
using Controller = PASSExtractorLibrary.Controller;

namespace Documents
{
    public class Extract
    {
        /// <summary>
        /// School identifier taken from -guid. It stays Guid.Empty when the flag is absent, and
        /// PopulateSchoolSettings reads that as a request for the default school.
        /// </summary>
        private Guid guid;
        private School school;
        /// <summary>
        /// Both console loggers are created lazily, on the first Log or LogError call, one for info
        /// output and one for error output.
        /// </summary>
        private ConsoleLogger console_logger;
        private ConsoleLogger console_logger_error;

        public School School { get { return school;  } }
        /// <summary>
        /// Word is started by the constructor and replaced by LoadMSWord. msword_doc holds the last
        /// document opened by ConvertToPDF and is closed only in CleanUpDocuments.
        /// </summary>
        private Microsoft.Office.Interop.Word.Application msword;
        private Microsoft.Office.Interop.Word.Document msword_doc;
        /// <summary>
        /// Source category ids from -categories. GetCategories keeps only categories whose Id
        /// appears here, so without -categories no category is extracted.
        /// </summary>
        private List<string> category_ids = new List<string>();
        private List<string> year_ids = new List<string>();
        /// <summary>
        /// Starts true, so a run without -years extracts every active student.
        /// </summary>
        private bool all_students = true;

        public Extract()
        {
            // Word starts as soon as an Extract is built, so ValidateMSWord can read its version
            // before any document work begins.
            msword = new Microsoft.Office.Interop.Word.Application();
        }
        public List<string> YearIds()
        {
            return year_ids;
        }
        /// <summary>
        /// Scans args for flag and value pairs. Flags match case-insensitively, and i++ steps over
        /// the value just consumed. Unknown arguments are ignored. Values are split on ';' with
        /// empty entries dropped, so "a;;b" yields a and b.
        /// </summary>
        public void PopulateFromArgs(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i].ToLower())
                {
                    case "-categories":
                        string[] categories = args[i + 1].Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        for (int c = 0; c < categories.Length; c++)
                        {
                            string category_uuid = categories[c];
                            Log("Category: " + category_uuid);
                            category_ids.Add(category_uuid);
                        }
                        i++;
                        break;
                    case "-guid":
                        Log("Guid: " + args[i + 1]);
                        guid = Guid.Parse(args[i + 1]);
                        i++;
                        break;
                    case "-years":
                        string[] years = args[i + 1].Split(new char[1] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        for(int y=0; y < years.Length; y++)
                        {
                            string year_uuid = years[y];
                            // The last entry decides all_students. "all;y1" ends false with y1
                            // listed, while "y1;all" ends true even though y1 is still added to
                            // year_ids.
                            if(year_uuid == "all")
                            {
                                all_students = true;
                                continue;
                            }
                            all_students = false;
                            Log("Year: " + year_uuid);
                            year_ids.Add(year_uuid);
                        }
                        i++;
                        break;
                }
            }
        }
        public void PopulateSchoolSettings()
        {
            // Guid.Empty means no -guid was given, so the configured default school is used
            // instead.
            if (guid == Guid.Empty)
            {
                guid = Controller.Instance.Settings().Read().DefaultSchool.Value;
            }
            school = Controller.Instance.Settings().Schools().Read(guid);
        }
        /// <summary>
        /// Falls back to the default school when PopulateSchoolSettings did not load a school.
        /// </summary>
        public void ValidateArgs()
        {
            if (this.school == null)
            {
                guid = Controller.Instance.Settings().Read().DefaultSchool.Value;
                school = Controller.Instance.Settings().Schools().Read(guid);
            }
        }
        /// <summary>
        /// Filters the school's extracted document categories down to the ids from -categories,
        /// keeping the extractor's order.
        /// </summary>
        public List<Category> GetCategories()
        {
            List<Category> categories = new List<Category>();
            foreach(Category document_category in Controller.Instance.Documents().Categories().Extract(school))
            {
                if (category_ids.Contains(document_category.Id))
                {
                    categories.Add(document_category);
                }
            }
            return categories;
        }
        /// <summary>
        /// Returns the school's extracted year groups whose Id was requested, and logs every year
        /// it skips.
        /// </summary>
        public List<Year> GetYears()
        {
            Log("Searching for years:");
            foreach(string year_id in year_ids)
            {
                Log("Year: " + year_id);
            }
            List<Year> years = new List<Year>();
            Log("Extracting Years:");
            foreach(Year year in Controller.Instance.Groups().Year().Extract(school).Values.ToList())
            {
                if (year_ids.Contains(year.Id))
                {
                    Log("Extracting Year: " + year.Name + " (" + year.Id + ")");
                    years.Add(year);
                }
                else
                {
                    Log(year.Name + "(" + year.Id + ") not required");
                }
            }
            return years;
        }
        public bool AllStudents
        {
            get { return all_students; }
        }
        public List<Student> GetAllStudents()
        {
            return Controller.Instance.Users().Students().ActiveStudents(school);
        }
        /// <summary>
        /// First gathers the distinct member user ids whose GroupId matches a requested year, then
        /// keeps the active students with those ids. For example, if years A and B both list user
        /// 7, the id is stored once. If no year ids were given, all active students are returned
        /// unfiltered.
        /// </summary>
        public List<Student> GetStudentsByYears(List<Year> years)
        {
            List<Student> students = new List<Student>();
            List<FrogExtractorLibrary.Data.Groups.Members.Year> school_members = Controller.Instance.Groups().Members().Year().Extract(school);
            List<string> student_ids = new List<string>();
            foreach (Year year in years)
            {
                foreach(Member member in school_members)
                {
                    if (year.Id == member.GroupId && student_ids.Contains(member.UserId) == false)
                    {
                        student_ids.Add(member.UserId);
                    }
                }
            }
            List<Student> school_students = Controller.Instance.Users().Students().ActiveStudents(school);
            if(year_ids.Count > 0)
            {
                foreach(Student extracted_student in school_students)
                {
                    if (student_ids.Contains(extracted_student.Id))
                    {
                        students.Add(extracted_student);
                    }
                }
                return students;
            }
            return school_students;
        }
        /// <summary>
        /// Looks up the remote user whose external id is built from the MIS id. On a non-zero
        /// status or null data it logs an error and returns string.Empty, which Program treats as a
        /// reason to skip the student.
        /// </summary>
        public string GetStudentUuid(string mis_id)
        {
            //Get student uuid
            string student_uuid = string.Empty;
            LanroMex.Fdp.Request.Requests.Users.Search frog_users_request = new LanroMex.Fdp.Request.Requests.Users.Search();
            // The external id is "s", then the school's prefix, then the MIS id.
            frog_users_request.Data.ExternalId = "s" + school.FrogIDPrefix(true) + mis_id;
            LanroMex.Fdp.Response.Responses.Users frog_users_response = school.ApiServer.MakeRequest(frog_users_request);
            if (frog_users_response.Status.Code == 0 && frog_users_response.Data != null)
            {
                // Only the first matching user is used.
                student_uuid = frog_users_response.Data.ToList()[0].Uuid;
                Log("Student UUID: " + student_uuid);
            }
            else
            {
                LogError("User with MIS ID \"" + mis_id + "\" does not exist in Frog");
            }
            return student_uuid;
        }
        /// <summary>
        /// Makes sure the local Documents folder exists, asks the controller to save the document
        /// there, and returns the expected path built from LocalFilename. A failed save throws, and
        /// Program catches that and skips the document.
        /// </summary>
        public FileInfo SaveDocument(Document document)
        {
            string installation_path = Controller.Instance.InstallationPath() + "Documents";
            if (!Directory.Exists(installation_path))
            {
                Directory.CreateDirectory(installation_path);
            }

            //Save local copy of document to installation path
            Log("Saving document " + document.LocalFilename);
            if (!Controller.Instance.Documents().SaveDocumentLocally(document))
            {
                throw new Exception("Save Failed");
            }
            return new FileInfo(installation_path + "\\" + document.LocalFilename);
        }
        public bool ConvertToPDF(FileInfo file_tmp, FileInfo file_pdf)
        {
            // A file that is already a PDF is not opened in Word. Program derives file_pdf by
            // swapping the extension, so here it points at the saved file itself.
            if (file_tmp.Extension.ToLower() == ".pdf")
            {
                return true;
            }
            // The opened document stays in msword_doc until CleanUpDocuments closes it.
            msword_doc = msword.Documents.Open(file_tmp.FullName);
            msword_doc.ExportAsFixedFormat(file_pdf.FullName, Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF);
            return true;
        }
        /// <summary>
        /// Quits the current Word instance and starts a fresh one. Failures are logged rather than
        /// thrown.
        /// </summary>
        public void LoadMSWord()
        {
            try
            {
                QuitMSWord();
                msword = new Microsoft.Office.Interop.Word.Application();
            }
            catch(Exception ex)
            {
                LogError("Loading MSWord: " + ex.Message);
            }
        }
        /// <summary>
        /// Quits Word and then releases the COM reference. The field still refers to the released
        /// object until LoadMSWord replaces it.
        /// </summary>
        public void QuitMSWord()
        {
            if (msword != null)
            {
                msword.Quit();
                if (msword != null)
                {
                    Marshal.ReleaseComObject(msword);
                }
            }
        }
        /// <summary>
        /// Parses Word's version string as a decimal. A string that fails to parse leaves 0, so it
        /// is rejected just like any version below 12. Before throwing, it quits Word.
        /// </summary>
        public void ValidateMSWord()
        {
            decimal version = 0;
            decimal.TryParse(msword.Version, out version);
            if(version < 12)
            {
                QuitMSWord();
                throw new Exception("MS Word must be 2007 or higher.");
            }
        }
        /// <summary>
        /// Closes the converted document and restarts Word, forcing a garbage collection. Errors in
        /// that step are logged and do not stop the cleanup.
        /// </summary>
        public void CleanUpDocuments(FileInfo file_tmp, FileInfo file_pdf)
        {
            try 
            {
                if(msword_doc != null)
                {
                    msword_doc.Close();
                    LoadMSWord();
                }
                System.GC.Collect();
            }
            catch(Exception ex)
            {
                LogError("############### CleanUpDocuments");
                LogError(ex.Message);
            }
            // File deletion sits outside the try, so an error from it reaches the caller.
            file_tmp.Delete();
            file_pdf.Delete();
        }
        /// <summary>
        /// Finds the remote category by name and creates it when the lookup returns a non-zero
        /// status. It returns the UUID, or throws when both calls fail, which Program does not
        /// catch.
        /// </summary>
        public string ImportCategory(Category category)
        {
            //Import category
            string category_uuid = string.Empty;
            LanroMex.Fdp.Request.Requests.LinkedDocuments.Categories.GetByName category_by_name_request = new LanroMex.Fdp.Request.Requests.LinkedDocuments.Categories.GetByName();
            // Names are HTML-decoded before they are sent, so "A &amp; B" is matched as "A & B".
            category_by_name_request.Data.Name = System.Web.HttpUtility.HtmlDecode(category.Name);
            LanroMex.Fdp.Response.Responses.LinkedDocumentCategory category_response = school.ApiServer.MakeRequest(category_by_name_request);
            if (category_response.Status.Code == 0)
            {
                category_uuid = category_response.Data.Uuid;
                Log(category_uuid);
            }
            else
            {
                Log(category_response.Status.Message);
                LanroMex.Fdp.Request.Requests.LinkedDocuments.Categories.Import import_request = new LanroMex.Fdp.Request.Requests.LinkedDocuments.Categories.Import();
                import_request.Data.Name = System.Web.HttpUtility.HtmlDecode(category.Name);
                category_response = school.ApiServer.MakeRequest(import_request);
                if (category_response.Status.Code == 0)
                {
                    category_uuid = category_response.Data.Uuid;
                    Log(category_response.Data.Uuid);
                }
                else
                {
                    Log(category_response.Status.Message);
                }
            }
            // category_uuid starts as string.Empty, so a failed lookup and create leave it empty.
            if (string.IsNullOrEmpty(category_uuid))
            {
                throw new Exception("Failed to get category uuid: " + category_response.Status.Message);
            }
            return category_uuid;
        }
        /// <summary>
        /// Uses the document Id as the remote external id. It asks whether that id exists, then
        /// sends an Update or an Import with the same fields and the PDF path. Every failure is
        /// logged and never thrown, so the run continues with the next document.
        /// </summary>
        public void ImportDocument(Document document, string student_uuid, string category_uuid, FileInfo file_pdf)
        {
            //Check if Document exists
            LanroMex.Fdp.Request.Requests.LinkedDocuments.Exists document_exist_request = new LanroMex.Fdp.Request.Requests.LinkedDocuments.Exists();
            document_exist_request.Data.ExternalId = document.Id;
            LanroMex.Fdp.Response.Responses.LinkedDocumentExists document_exists_response = school.ApiServer.MakeRequest(document_exist_request);
            if (document_exists_response.Status.Code == 0)
            {
                //Import document differently depending on whether it exists in system or not
                if (document_exists_response.Data.Exists == 1)
                {
                    Log("Document exists in Frog. Updating document");
                    //Update
                    LanroMex.Fdp.Request.Requests.LinkedDocuments.Update update = new LanroMex.Fdp.Request.Requests.LinkedDocuments.Update();
                    update.Data.ExternalId = document.Id;
                    update.Data.Name = document.LocalFilename;
                    update.Data.Description = document.Description;
                    // The update path converts the modification time to UTC, while the import path
                    // sends LastModified unchanged.
                    update.Data.DateCreatedExternal = document.LastModified.ToUniversalTime();
                    update.Data.DateUpdatedExternal = document.LastModified.ToUniversalTime();
                    update.Data.UserUuid = student_uuid;
                    update.Data.CategoryUuid = category_uuid;
                    update.Data.File.Mime = PdfConverter.PdfContentType;
                    update.Data.File.Path = file_pdf.FullName;
                    
                    LanroMex.Fdp.Response.Responses.LinkedDocument update_response = school.ApiServer.MakeRequest(update);
                    if (update_response.Status.Code == 0)
                    {
                        Log("Update successful");
                    }
                    else
                    {
                        LogError("### Document " + document.LocalFilename + " ~ User: " + student_uuid);
                        LogError("Update failed: " + update_response.Status.Message);
                    }
                }
                else
                {
                    Log("Document does not exist in Frog");
                    //Import
                    LanroMex.Fdp.Request.Requests.LinkedDocuments.Import import = new LanroMex.Fdp.Request.Requests.LinkedDocuments.Import();
                    import.Data.ExternalId = document.Id;
                    import.Data.Name = document.LocalFilename;
                    import.Data.Description = document.Description;
                    import.Data.DateCreatedExternal = document.LastModified;
                    import.Data.DateUpdatedExternal = document.LastModified;
                    import.Data.UserUuid = student_uuid;
                    import.Data.CategoryUuid = category_uuid;
                    import.Data.File.Mime = PdfConverter.PdfContentType;
                    import.Data.File.Path = file_pdf.FullName;
                    LanroMex.Fdp.Response.Responses.LinkedDocument import_response = school.ApiServer.MakeRequest(import);
                    if (import_response.Status.Code == 0)
                    {
                        Log("Import successful");
                    }
                    else
                    {
                        LogError("### Document " + document.LocalFilename + " ~ User: " + student_uuid);
                        LogError("Import failed: " + import_response.Status.Message);
                    }
                }
            }
            else
            {
                LogError("### Document " + document.LocalFilename + " ~ User: " + student_uuid);
                LogError("Documents Exist: " + document_exists_response.Status.Message);
            }
        }
        /// <summary>
        /// Each info message goes to the console and to the documents file log.
        /// </summary>
        public void Log(string message)
        {
            if(console_logger == null)
            {
                console_logger = Controller.Instance.Logs().ConsoleGateway().Log(LogType.Info);
            }
            this.console_logger.Log(school, LogType.Info, message);
            Controller.Instance.DocumentsFileLog.Log(school, LogType.Info, message);
        }
        /// <summary>
        /// Each error goes to the error console, to the errors file log (written with the Info
        /// type), and to the main documents log with the Error type.
        /// </summary>
        public void LogError(string message)
        {
            if (console_logger_error == null)
            {
                console_logger_error = Controller.Instance.Logs().ConsoleGateway().Log(LogType.Error);
            }
            this.console_logger_error.Log(school, LogType.Error, message);
            Controller.Instance.DocumentsErrorsFileLog.Log(school, LogType.Info, message);
            Controller.Instance.DocumentsFileLog.Log(school, LogType.Error, message);
        }
        /// <summary>
        /// Quits Word, then deletes every file in the local Documents folder. Each file is deleted
        /// in its own try, so one locked file does not stop the rest. A missing folder is logged by
        /// the outer catch.
        /// </summary>
        public void CleanUp()
        {
            Log("---------------------- Running Clean Up");
            try 
            {
                Log("Cleaning Up MS Word...");
                QuitMSWord();
                Log("Cleaning Up Complete");
            }
            catch (Exception ex)
            {
                LogError("### Quit MS Word");
                LogError(ex.Message);
            }
            try 
            { 
                //Load Installation Path Folder
                DirectoryInfo documents_folder = new DirectoryInfo(Controller.Instance.InstallationPath() + "Documents\\");
                foreach(FileInfo file in documents_folder.GetFiles())
                {
                    try
                    {
                        Log("Cleaning Up File: " + file.Name);
                        file.Delete();
                        Log("Complete");
                    }
                    catch(Exception ex)
                    {
                        LogError(ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                LogError("### Directory Clean Up");
                LogError(ex.Message);
            }
            Log("Clean Up Finished");
        }
    }
}
