/*
 * Runs one document extraction pass for a single school from the command line. It redirects some
 * assembly loads to the management system's installation folder and configures an Extract from the
 * arguments. Only when the connection test passes does it import categories, pick the students and
 * a cache date, and send each changed document through save, PDF conversion, import and cleanup.
 * Afterwards it records the run's start time, cleans up Word and the local files, saves the school
 * settings and exits the process.
 */
using System;
using System.IO;
using System.Collections.Generic;
using FrogExtractorLibrary;
using System.Reflection;
using Controller = PASSExtractorLibrary.Controller;

namespace Documents
{
    class Program
    {
        static string SIMS_INSTALLATION_FOLDER = string.Empty;

        /// <summary>
        /// Handles only assembly names that contain the token string. It loads
        /// "&lt;folder&gt;\&lt;simple name&gt;.dll", where the simple name is the text before the
        /// first comma, so "Lib.Core, Version=..., Culture=..." loads Lib.Core.dll. Any other name
        /// returns null and is left to the default probing.
        /// </summary>
        static Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            if (args.Name.Contains("21f532fe36bf9cd6"))
            {
                int comma_position = args.Name.IndexOf(',');
                string assembly_dll = args.Name.Substring(0, comma_position);
                return Assembly.LoadFrom(SIMS_INSTALLATION_FOLDER + "\\" + assembly_dll + ".dll");
            }
            return null;
        }
        static void Main(string[] args)
        {
            DateTime started = DateTime.Now;
            // The installation folder is read from the SIMS.ini file under the Windows directory
            // given by SystemRoot.
            SIMS_INSTALLATION_FOLDER = Controller.Instance.ReadSIMSIni(Environment.GetEnvironmentVariable("SystemRoot") + "\\SIMS.ini");
            // The resolver is registered before Extract is constructed, so types from the
            // installation folder can be resolved when they are first needed.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);

            Extract extract = new Extract();
            extract.PopulateFromArgs(args);
            extract.PopulateSchoolSettings();
            // The result decides whether any extraction happens. Both logs are rotated either way.
            bool simsRunning = Controller.Instance.ConnectionTest(extract.School);

            Controller.Instance.DocumentsFileLog.Rotate(extract.School);
            Controller.Instance.DocumentsErrorsFileLog.Rotate(extract.School);

            if(simsRunning == true)
            {
                try
                {
                    // A missing or too-old Word ends the process with exit code 1, before any
                    // category or document work.
                    extract.ValidateMSWord();
                }
                catch(Exception e)
                {
                    extract.LogError(e.Message);
                    //Exit extraction
                    Environment.Exit(1);
                }
                
                //Categories
                Dictionary<string, string> category_keys = new Dictionary<string, string>();
                List<string> category_ids_list = new List<string>();
                List<FrogExtractorLibrary.Data.Documents.Category> categories = extract.GetCategories();
                extract.Log("Extracting Categories:");
                foreach (FrogExtractorLibrary.Data.Documents.Category category in categories)
                {
                    extract.Log("Category: " + category.Name + " (" + category.Id + ")");
                    category_ids_list.Add(category.Id);
                    category_keys.Add(category.Id, extract.ImportCategory(category));
                }
                
                //Years
                List<FrogExtractorLibrary.Data.Groups.Year> years = new List<FrogExtractorLibrary.Data.Groups.Year>();

                //Students
                List<FrogExtractorLibrary.Data.Users.Student> students = new List<FrogExtractorLibrary.Data.Users.Student>();
                // A cache lookup that throws or finds nothing leaves this never-extracted cache (LastExtract MinValue).
                FrogExtractorLibrary.Settings.SchoolSettingsDocumentsCache cache = new FrogExtractorLibrary.Settings.SchoolSettingsDocumentsCache();

                // The setting is only logged here.
                if (extract.School.Settings.Documents.ExtractWithNoStatus)
                {
                    extract.Log("Extracting Documents With No Status: Yes");
                }
                else
                {
                    extract.Log("Extracting Documents With No Status: No");
                }
                // The two branches differ in which cache entry they read and how students are
                // chosen. The all-students branch uses the cache for all years, and the other
                // branch uses the cache for the requested years and categories.
                if (extract.AllStudents)
                {
                    extract.Log("Calculating Cache...");
                    try
                    {
                        // When the cache cannot be read, the message is logged and cache keeps
                        // its never-extracted value. So does a lookup that finds no pair (null).
                        cache = extract.School.Settings.Documents.Cache.GetByCategoriesForAllYears(category_ids_list) ?? cache;
                    }
                    catch(Exception ex)
                    {
                        extract.Log(ex.Message);
                    }

                    extract.Log("Extracting All Students:");
                    students = extract.GetAllStudents();
                }
                else
                {
                    extract.Log("Calculating Cache...");
                    try
                    {
                        cache = extract.School.Settings.Documents.Cache.GetByYearsAndCategories(extract.YearIds(), category_ids_list) ?? cache;
                    }
                    catch(Exception ex)
                    {
                        extract.Log(ex.Message);
                    }
                    extract.Log("Cached Last Extract: " + cache.LastExtract.ToShortDateString());
                    
                    years = extract.GetYears();
                    extract.Log("Extracting Students By Years");
                    students = extract.GetStudentsByYears(years);
                }
                 
                extract.Log("Extracting For Students: " + students.Count);
                if (extract.School.Settings.Documents.SupportLastExtractDates)
                {
                    extract.Log("Using Cache.");
                }
                else
                {
                    extract.Log("Caching turned off.");
                }

                // MinValue leaves the extraction window open at the start. Otherwise, a run on a
                // given day only asks for documents from the same day one year earlier onward.
                DateTime older_than_one_year = DateTime.MinValue;
                if (extract.School.Settings.Documents.ExtractOlderThanAYear)
                {
                    extract.Log("Extracting documents older than one year.");
                }
                else
                {
                    older_than_one_year = DateTime.Now.AddYears(-1);
                    extract.Log("Only extracting documents created within one year");
                }

                foreach (FrogExtractorLibrary.Data.Users.Student student in students)
                {
                    extract.Log("################# " + student.LegalForename + " " + student.LegalSurname);
                    // Students with no matching remote user get an empty UUID and are skipped
                    // entirely.
                    string student_uuid = extract.GetStudentUuid(student.Id);
                    if (string.IsNullOrEmpty(student_uuid) == false)
                    {
                        foreach(FrogExtractorLibrary.Data.Document document in Controller.Instance.Documents().ExtractDocumentsByStudent(extract.School, student.Id, older_than_one_year, DateTime.Now, category_ids_list))
                        {
                            extract.Log("**** " + document.RemoteFilename);
                            // With caching on, documents modified before the previous run are
                            // skipped.
                            if (extract.School.Settings.Documents.SupportLastExtractDates && document.LastModified < cache.LastExtract)
                            {
                                extract.Log("No change since last document extract");
                                continue;
                            }
                            //Save Local Copy and PDF Convert File
                            FileInfo file_tmp;
                            FileInfo file_pdf;
                            try
                            {
                                extract.Log("Saving Document...");
                                file_tmp = extract.SaveDocument(document);
                                // The PDF path is the saved path with its extension swapped, for
                                // example report.docx becoming report.pdf in the same folder.
                                file_pdf = new FileInfo(file_tmp.FullName.Replace(file_tmp.Extension, ".pdf"));
                                extract.Log("Saved");
                            }
                            catch (Exception ex)
                            {
                                extract.LogError("### Saving Document " + document.RemoteFilename);
                                extract.LogError(ex.Message);
                                // Skipping here also skips the finally below, so a failed save
                                // leaves nothing to clean for this document.
                                continue;
                            }
                            try
                            {
                                extract.Log("Converting to PDF...");
                                if (extract.ConvertToPDF(file_tmp, file_pdf))
                                {
                                    extract.Log("Converted successfully");
                                    document.LocalFilename = file_pdf.Name;
                                    extract.Log("Importing document...");
                                    // A document whose category was not imported throws a lookup
                                    // error here, and the catch below logs it as a conversion
                                    // failure.
                                    extract.ImportDocument(document, student_uuid, category_keys[document.Category], file_pdf);
                                }
                                else
                                {
                                    extract.LogError("### Converting to PDF");
                                    extract.LogError("Conversion to PDF failed for document " + document.RemoteFilename);
                                }
                            }
                            catch(Exception ex)
                            {
                                extract.LogError("### Converting to PDF");
                                extract.LogError("Conversion to PDF failed for document " + document.RemoteFilename);
                                extract.LogError(ex.Message);
                            }
                            finally
                            {
                                // Runs after every conversion attempt, whether it succeeds or
                                // fails. It restarts Word and deletes both local files before the
                                // next document.
                                extract.CleanUpDocuments(file_tmp, file_pdf);
                            }
                        }
                    }
                }
                //update last extracted date
                extract.School.Settings.Documents.LastExtract = started;
                extract.School.Settings.Documents.Cache.UpdateYearsAndCategories(started, extract.YearIds(), category_ids_list);
                extract.Log("@@@@@@@@ Extract Finished");
            }
            else
            {
                extract.LogError("### SIMS Connection");
                extract.LogError(Controller.Instance.ConnectionError.Message);
            }
            extract.CleanUp();
            // Settings are saved after cleanup whether or not the connection test passed, so a
            // failed run still saves the school settings.
            Controller.Instance.Settings().Schools().Save(extract.School);

            //Closing application down because MSWord had trouble closing down at the start of extract
            Environment.Exit(0);
        }
    }
}
