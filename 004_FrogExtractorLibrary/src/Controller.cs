/*
 * Abstract base for an extractor program. The constructor fixes the thread culture to en-GB,
 * subscribes the default, debug, console and username loggers to the logs gateway, then calls
 * Initialise. Subclasses supply the name, version, OAuth keys, connection test and a gateway per
 * data area. The base class loops over arrays of schools to run extracts, exports, cleanup and
 * diagnostics through gateways obtained with this controller. Log files and extract folders sit
 * under an installation path read from the registry, so that key must exist before the first
 * logger is created.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using FrogExtractorLibrary.Logs.Console;
using FrogExtractorLibrary.Logs.File;
using LanroMex.Fdp.Request.Requests.MisSync;
using FrogExtractorLibrary.Settings;
using FrogExtractorLibrary.CommandLine;
using FrogExtractorLibrary.Diagnostics;
using Microsoft.Win32;
using FrogExtractorLibrary.Extractors;
using FrogExtractorLibrary.Gateways;
using FrogExtractorLibrary.Logs;

namespace FrogExtractorLibrary
{

    /// <summary>
    /// Constructing any subclass runs the base constructor, which reads the registry and the
    /// settings and writes log lines, so creation itself throws if the registry key or its InstPath
    /// value is missing.
    /// </summary>
    public abstract class Controller
    {

        protected bool bypass_oauth = false;

        private FileLogger defaultFileLog;

        private FileLogger documentsFileLog;

        private FileLogger documentsErrorsFileLog;

        private FileLogger debugFileLog;

        private ConsoleLogger defaultConsoleLog;

        private FileLogger usernameFileLog;

        /// <summary>
        /// Backing store for OAuthError; null means no error has been recorded.
        /// </summary>
        private Exception oauthError;

        /// <summary>
        /// Set by subclasses and read by callers through ConnectionError, which never hands out
        /// null.
        /// </summary>
        protected Exception connectionError { get; set; }
        protected ApplicationSettings AppSettings { get; set; }

        public Controller()
        {
            // en-GB uses a day-first short date pattern (dd/MM/yyyy), so DateTime.Parse and date
            // output on this thread put days before months. DefaultThreadCurrentCulture carries
            // this to threads created later that set no culture of their own.
            var culture = new System.Globalization.CultureInfo("en-GB");
            Thread.CurrentThread.CurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentCulture = culture;
            // The loggers are subscribed before Initialise reads the settings, so AppSettings is
            // still null here. Each logger getter falls back to unlimited size and 5 files while
            // that is so, until Initialise applies the settings.
            Logs().OnLogMessage += DefaultFileLog.Log;
            Logs().OnLogMessage += DebugFileLog.Log;
            Logs().OnLogMessage += DefaultConsoleLog.Log;
            Logs().OnLogMessage += UsernameFileLog.Log;
            Logs().LogInfo(null, "Using culture: " + culture.Name);
            Logs().LogInfo(null, "Culture date format: " + culture.DateTimeFormat.ShortDatePattern);
            // Initialise dereferences the logger fields directly, so it has to come after the
            // getters above have created them.
            this.Initialise();
        }

        protected bool include_frog_prefix = true;

        public virtual bool IncludeFrogPrefix
        {
            get { return include_frog_prefix; }
        }

        public virtual bool BypassOAuth
        {
            get { return bypass_oauth; }
        }

        /// <summary>
        /// Never returns null. When no error is stored it returns a new placeholder exception on
        /// each call, so callers can read Message without a null check.
        /// </summary>
        public Exception ConnectionError
        {
            get
            {
                if (connectionError == null)
                {
                    return new Exception("No information is available.");
                }

                return connectionError;
            }
        }

        public Exception OAuthError
        {
            get
            {
                if (oauthError == null)
                {
                    return new Exception("No information is available.");
                }

                return oauthError;
            }

            set
            {
                oauthError = value;
            }
        }

        /// <summary>
        /// Created once on first use. The size and count limits are the ones in effect at that
        /// moment; Initialise updates them once the settings are read.
        /// </summary>
        public FileLogger DefaultFileLog
        {
            get
            {
                if (defaultFileLog == null)
                {
                    defaultFileLog = Logs().FileGateway().Log(LogType.Info,
                        Path.Combine(InstallationPath(), "Logs", "default.log"),
                        AppSettings == null ? long.MaxValue : AppSettings.LogFileBytesLimit,
                        AppSettings == null ? 5 : AppSettings.LogFileCount);
                }

                return defaultFileLog;
            }
        }

        /// <summary>
        /// Keeps a single file (count 1) and logs with LogType.Username. Initialise later updates
        /// only its byte limit, so the count stays at 1.
        /// </summary>
        public FileLogger UsernameFileLog
        {
            get
            {
                if (usernameFileLog == null)
                {
                    usernameFileLog = Logs().FileGateway().Log(LogType.Username,
                        Path.Combine(InstallationPath(), "Logs", "usernames.log"),
                        AppSettings == null ? long.MaxValue : AppSettings.LogFileBytesLimit, 1);
                }

                return usernameFileLog;
            }
        }

        /// <summary>
        /// Neither subscribed in the constructor nor touched by Initialise. It is created on first
        /// access, so when that happens after Initialise it takes the configured byte limit and
        /// file count directly.
        /// </summary>
        public FileLogger DocumentsFileLog
        {
            get
            {
                if (documentsFileLog == null)
                {
                    documentsFileLog = Logs().FileGateway().Log(LogType.Info,
                        Path.Combine(InstallationPath(), "Logs", "documents.log"),
                        AppSettings == null ? long.MaxValue : AppSettings.LogFileBytesLimit,
                        AppSettings == null ? 5 : AppSettings.LogFileCount);
                }

                return documentsFileLog;
            }
        }

        /// <summary>
        /// Follows the same creation rule as DocumentsFileLog, writing to documents_errors.log.
        /// </summary>
        public FileLogger DocumentsErrorsFileLog
        {
            get
            {
                if (documentsErrorsFileLog == null)
                {
                    documentsErrorsFileLog = Logs().FileGateway().Log(LogType.Info,
                        Path.Combine(InstallationPath(), "Logs", "documents_errors.log"),
                        AppSettings == null ? long.MaxValue : AppSettings.LogFileBytesLimit,
                        AppSettings == null ? 5 : AppSettings.LogFileCount);
                }

                return documentsErrorsFileLog;
            }
        }

        /// <summary>
        /// Created with LogType.Debug rather than Info; Initialise replaces its limits.
        /// </summary>
        public FileLogger DebugFileLog
        {
            get
            {
                if (debugFileLog == null)
                {
                    debugFileLog = Logs().FileGateway().Log(LogType.Debug,
                        Path.Combine(InstallationPath(), "Logs", "debug.log"),
                        AppSettings == null ? long.MaxValue : AppSettings.LogFileBytesLimit,
                        AppSettings == null ? 5 : AppSettings.LogFileCount);
                }

                return debugFileLog;
            }
        }

        public ConsoleLogger DefaultConsoleLog
        {
            get
            {
                if (defaultConsoleLog == null)
                {
                    // Before the settings are read the console shows Debug level; Initialise then
                    // sets the configured level.
                    defaultConsoleLog = Logs().ConsoleGateway().Log(
                        AppSettings == null ? LogType.Debug : AppSettings.ConsoleLogLevel
                    );
                }

                return defaultConsoleLog;
            }
        }

        /// <summary>
        /// Combines the common application data folder with Frog and Name(), then appends a forward
        /// slash, so the result ends in '/' whatever separator Path.Combine used.
        /// </summary>
        public string StoragePath
        {
            get
            {
                return Path.Combine(
                    System.Environment.GetFolderPath(
                        System.Environment.SpecialFolder.CommonApplicationData
                    ),
                    "Frog",
                    this.Name()
                ) + "/";
            }
        }

        /// <summary>
        /// Reads the settings and applies their byte limit, file count and console level to the
        /// logs created before them. It throws NullReferenceException if those logs have not yet
        /// been created.
        /// </summary>
        public void Initialise()
        {
            // Fills AppSettings, which MainSettings and any logger created from now on read.
            AppSettings = Settings().Read();
            // The loggers were built with the fallbacks (long.MaxValue bytes, 5 files, Debug
            // console level). These calls set the configured values on the same logger objects, so
            // the subscriptions made in the constructor keep working.
            defaultFileLog.SetMaxBytes(AppSettings.LogFileBytesLimit);
            defaultFileLog.SetCount(AppSettings.LogFileCount);
            debugFileLog.SetMaxBytes(AppSettings.LogFileBytesLimit);
            debugFileLog.SetCount(AppSettings.LogFileCount);
            usernameFileLog.SetMaxBytes(AppSettings.LogFileBytesLimit);
            defaultConsoleLog.SetMaxLevel(AppSettings.ConsoleLogLevel);
        }

        /// <summary>
        /// Invokes a method reached by a dotted path from this controller. Each name before the
        /// last has '(' and ')' trimmed from its ends and is invoked with no arguments, and its
        /// result becomes the next target. The last name is not trimmed and is invoked with
        /// parameters. For example, "Diagnostics().Tests" calls Diagnostics() here, then Tests on
        /// the DiagnosticsGateway it returns. An unknown name at any step throws an Exception
        /// naming that step and the full path.
        /// </summary>
        public object CallMethod(string names, object[] parameters)
        {
            string[] list = names.Split('.');

            object target = this;

            BindingFlags[] searchBindings = new BindingFlags[] {
                BindingFlags.Instance | BindingFlags.Public,
                BindingFlags.Instance | BindingFlags.NonPublic
            };

            // Stops one short of the end, because the last segment is the method to call with
            // parameters, not a step to navigate through.
            for (int i = 0; i < list.Length - 1; i++)
            {
                // GetMethod by name alone matches public methods only and throws
                // AmbiguousMatchException for an overloaded name. Each navigated step must
                // therefore be a public, non-overloaded method.
                MethodInfo method = target.GetType().GetMethod(
                    list[i].Trim(new char[] { '(', ')' })
                );

                if (method == null)
                {
                    throw new Exception(
                        "Couldn't find '" + list[i] + "' while navigating '" + names + "'."
                    );
                }

                // Steps are called with an empty argument array, so each navigated method must
                // take no parameters; otherwise Invoke throws TargetParameterCountException.
                target = method.Invoke(target, new object[] { });
            }

            List<Type> givenTypes = new List<Type>();

            foreach (object parameter in parameters)
            {
                givenTypes.Add(parameter.GetType());
            }

            MethodInfo methodInfo = null;

            // Public instance methods are tried before non-public ones, so a public method wins
            // over a private one of the same name. Static methods are found by neither set of
            // flags.
            foreach (BindingFlags searchBinding in searchBindings)
            {
                methodInfo = target.GetType().GetMethod(list[list.Length - 1], searchBinding);

                if (methodInfo != null)
                {
                    break;
                }
            }

            if (methodInfo == null)
            {
                throw new Exception(
                    "Couldn't find '" + list[list.Length - 1] + "' while navigating '" + names + "'."
                );
            }

            // The arguments must fit the found method in count and type; a mismatch throws from
            // reflection itself.
            return methodInfo.Invoke(target, parameters);
        }

        public ApplicationSettings MainSettings()
        {
            return AppSettings;
        }

        public abstract List<Custom> CustomSettings();

        public abstract bool PreConfiguration(School school);

        public abstract bool PostConfiguration(School school);

        public abstract bool ConnectionTest(School school);

        public SettingsGateway Settings()
        {
            Logs().LogDebug(null, "Getting settings gateway instance.");

            return SettingsGateway.Instance(this);
        }

        public abstract string OAuthPublicKey();

        public abstract string OAuthSecretKey();

        public LogsGateway Logs()
        {
            return LogsGateway.Instance(this);
        }

        public FrogGateway FrogGateway()
        {
            return FrogExtractorLibrary.FrogGateway.Instance();
        }

        public abstract FrogExtractorLibrary.Data.SchoolIdentity SchoolInfo(School school);

        /// <summary>
        /// Reads the InstPath value from the controller's registry key, disposing the key before
        /// the null check. A missing value throws with the controller's name, and a value stored as
        /// a non-string type makes the cast throw InvalidCastException. Every log path and the
        /// cleanup folder build on this result.
        /// </summary>
        public string InstallationPath()
        {
            string result;
            using (RegistryKey key = RegEdit())
            {
                result = (string)key.GetValue("InstPath");
            }

            if (result == null)
            {
                throw new Exception("InstPath is not set for " + Name() + ".");
            }

            return result;
        }

        /// <summary>
        /// Reads the management system's INI file and returns the installation folder named by
        /// its SIMSDotNetDirectory value, or an empty string when the file or the value is absent.
        /// </summary>
        public string ReadSIMSIni(string path)
        {
            if (File.Exists(path))
            {
                foreach (string line in File.ReadAllLines(path))
                {
                    // A split count of 2 breaks only at the first '=', so a value containing '='
                    // stays whole. For example, 'simsdotnetdirectory = a=b' yields 'a=b', because
                    // the name is trimmed and compared ignoring case. The first matching line
                    // wins, whatever INI section it sits in.
                    string[] pair = line.Split(new char[] { '=' }, 2);
                    if (pair.Length == 2 && pair[0].Trim().Equals("SIMSDotNetDirectory", StringComparison.OrdinalIgnoreCase))
                    {
                        return pair[1].Trim();
                    }
                }
            }

            return string.Empty;
        }

        public abstract string Name();

        public abstract int VersionMajor();

        public abstract int VersionMinor();

        public abstract int VersionBuild();

        public abstract ReleaseStatus ReleaseStatus();

        /// <summary>
        /// Joins the three parts with dots, so 2, 1 and 15 give "2.1.15"; ReleaseStatus is not part
        /// of it.
        /// </summary>
        public string Version()
        {
            return VersionMajor() + "." + VersionMinor() + "." + VersionBuild();
        }

        public abstract AdminGateway Admin();

        public abstract UsersGateway Users();

        public abstract GroupsGateway Groups();

        public abstract RoomsGateway Rooms();

        public abstract SubjectsGateway Subjects();

        public abstract GradesetsGateway Gradesets();

        public abstract TimetablesGateway Timetables();

        public abstract BehaviourGateway Behaviour();

        public abstract AttendanceGateway Attendance();

        public abstract AddressGateway Addresses();

        public abstract AssessmentGateway Assessment();

        public abstract DocumentsGateway Documents();

        public abstract ExamTimetableGateway ExamTimetables();

        /// <summary>
        /// Posts remoteException to the school's API server as a PutRemoteException tagged with the
        /// school's GUID and the extract type's text, and returns the response's Content flag. Any
        /// exception inside, including a null school or a failed request, is swallowed and reported
        /// as false, so false does not say which step failed.
        /// </summary>
        public bool WriteException(School school, ExtractType type, Exception remoteException)
        {
            try
            {
                PutRemoteException request = new PutRemoteException();
                request.Data.SchoolGuid = school.Guid;
                request.Data.ExtractType = type.ToString();
                request.Data.Exception = remoteException;

                // This cast needs ApiServer to be a LanroMex.Fdp.Server. Any other type throws,
                // and that is caught below.
                return ((LanroMex.Fdp.Server)school.ApiServer).MakeRequest(request).Data.Content;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses schools from the process command line. The A switch runs every school listed in
        /// the main settings and returns at once, so it takes precedence over S. Otherwise S must
        /// carry a parsable GUID. With neither switch, or with an unparsable GUID, nothing runs and
        /// nothing is logged.
        /// </summary>
        public void RunExtract()
        {
            Arguments arguments = Arguments.Parse(Environment.GetCommandLineArgs());

            // All Schools
            if (arguments.Has("A"))
            {
                RunExtract(
                    Settings().Schools().Read(MainSettings().Schools)
                );

                return;
            }

            // Single School
            Guid schoolGuid;

            if (arguments.Has("S") && Guid.TryParse(arguments["S"].Parameter, out schoolGuid))
            {
                RunExtract(Settings().Schools().Read(schoolGuid));
            }
        }

        /// <summary>
        /// Runs schools in array order and logs progress as position/total followed by the name,
        /// e.g. "2/5 : " and the school's name. An exception from one school stops the loop for the
        /// rest.
        /// </summary>
        public void RunExtract(School[] schools)
        {
            Logs().LogInfo(null, "Found " + (schools.Length) + " schools.");

            for (int i = 0; i < schools.Length; i++)
            {
                Logs().LogInfo(null, (i + 1) + "/" + (schools.Length) + " : " + schools[i].Name);

                RunExtract(schools[i]);
            }

            Logs().LogInfo(null, "Extract complete.");
        }

        public void RunExtract(School school)
        {
            Extract extract = new Extract(school);

            RunExtract(school, extract);
        }

        /// <summary>
        /// Re-reads the command line here, so a K switch selects a schedule by key even when this
        /// overload is reached from RunExtract() or RunExtract(School[]). Without K, a new default
        /// SchoolSchedule is used.
        /// </summary>
        public void RunExtract(School school, Extract extract)
        {
            SchoolSchedule schedule = new SchoolSchedule();

            Arguments arguments = Arguments.Parse(Environment.GetCommandLineArgs());

            if (arguments.Has("K"))
            {
                schedule = school.Schedules.GetByKey(arguments["K"].Parameter);
            }

            RunExtract(school, extract, schedule);
        }

        public void RunExtract(School school, SchoolSchedule schedule)
        {
            Extract extract = new Extract(school);

            RunExtract(school, extract, schedule);
        }

        /// <summary>
        /// Every extract overload ends here. The subclass's connection test runs first. The
        /// extractor is then chosen for extract.School rather than the school argument, so when the
        /// two differ, extract.School decides which extractor runs.
        /// </summary>
        public void RunExtract(School school, Extract extract, SchoolSchedule schedule)
        {
            ConnectionTest(school);

            ExtractorGateway extractors = Extractors();

            IExtractorGateway extractControl = extractors.GetCurrent(extract.School);

            extractors.RunExtract(extractControl, extract, schedule);
        }

        public void ExtractPhotosStaff(School[] schools)
        {
            foreach (School school in schools)
            {
                ExtractPhotosStaff(school);
            }
        }

        /// <summary>
        /// Unlike RunExtract, the photo and document extracts skip the connection test and use no
        /// schedule; they build a fresh Extract and hand it to the gateway's dedicated method.
        /// </summary>
        public void ExtractPhotosStaff(School school)
        {
            ExtractorGateway extractors = Extractors();

            Extract extract = new Extract(school);
            IExtractorGateway extractor = Extractors().GetCurrent(school);

            extractors.PhotosStaffExtract(extractor, extract);
        }

        public void ExtractPhotosStudents(School[] schools)
        {
            foreach (School school in schools)
            {
                ExtractPhotosStudents(school);
            }
        }

        public void ExtractPhotosStudents(School school)
        {
            ExtractorGateway extractors = Extractors();

            Extract extract = new Extract(school);
            IExtractorGateway extractor = Extractors().GetCurrent(school);

            extractors.PhotosStudentsExtract(extractor, extract);
        }

        /// <summary>
        /// The same fromDate and categories are passed unchanged for every school in the array.
        /// </summary>
        public void ExtractDocuments(School[] schools, DateTime fromDate, List<string> categories)
        {
            foreach (School school in schools)
            {
                ExtractDocuments(school, fromDate, categories);
            }
        }

        public void ExtractDocuments(School school, DateTime fromDate, List<string> categories)
        {
            ExtractorGateway extractors = Extractors();

            Extract extract = new Extract(school);
            IExtractorGateway extractor = Extractors().GetCurrent(school);

            extractors.DocumentsExtract(extractor, extract, fromDate, categories);
        }

        public void ExportPhotosStaff(School[] schools)
        {
            foreach (School school in schools)
            {
                ExportPhotosStaff(school);
            }
        }

        /// <summary>
        /// Exports pass the school itself rather than an Extract, and like the photo extracts they
        /// run no connection test.
        /// </summary>
        public void ExportPhotosStaff(School school)
        {
            ExporterGateway exporters = Exporters();

            Exporters.IExporterGateway exporter = Exporters().GetCurrent(school);

            exporters.PhotosStaffExport(exporter, school);
        }

        public void ExportPhotosStudents(School[] schools)
        {
            foreach (School school in schools)
            {
                ExportPhotosStudents(school);
            }
        }

        public void ExportPhotosStudents(School school)
        {
            ExporterGateway exporters = Exporters();

            Exporters.IExporterGateway exporter = Exporters().GetCurrent(school);

            exporters.PhotosStudentsExport(exporter, school);
        }

        public void ExportDocuments(School[] schools)
        {
            foreach (School school in schools)
            {
                ExportDocuments(school);
            }
        }

        public void ExportDocuments(School school)
        {
            ExporterGateway exporters = Exporters();

            Exporters.IExporterGateway exporter = Exporters().GetCurrent(school);

            exporters.DocumentsExport(exporter, school);
        }

        /// <summary>
        /// Cleans every school listed in the main settings and does not read the command line.
        /// </summary>
        public void RunCleanup()
        {
            RunCleanup(
                Settings().Schools().Read(MainSettings().Schools)
            );
        }

        public void RunCleanup(School[] schools)
        {
            Logs().LogInfo(null, "Cleaning up schools extracts.");
            Logs().LogInfo(null, "Found " + (schools.Length) + " schools.");

            for (int i = 0; i < schools.Length; i++)
            {
                Logs().LogInfo(null, (i + 1) + "/" + (schools.Length) + " : " + schools[i].Name);

                RunCleanup(schools[i]);
            }

            Logs().LogInfo(null, "Cleanup complete.");
        }

        /// <summary>
        /// Deletes InstallationPath\Extracts\&lt;GUID&gt; recursively, with the GUID in its default
        /// hyphenated form. A missing folder is skipped. A file in use makes Directory.Delete
        /// throw, which also ends the loop in RunCleanup(School[]).
        /// </summary>
        public void RunCleanup(School school)
        {
            string schoolExtractFolder = Path.Combine(InstallationPath(), "Extracts", school.Guid.ToString());

            if (Directory.Exists(schoolExtractFolder))
            {
                Directory.Delete(schoolExtractFolder, true);
            }
        }

        public DiagnosticsGateway Diagnostics()
        {
            Logs().LogDebug(null, "Getting diagnostics gateway instance.");

            return DiagnosticsGateway.Instance(this);
        }

        /// <summary>
        /// For each school in the main settings, builds the basic test set, then the advanced set
        /// with the basic one passed in, and executes only the advanced set directly. All five
        /// events of both sets go to the console logger alone, so this output reaches no log file
        /// through these subscriptions.
        /// </summary>
        public void RunDiagnostics()
        {
            Logs().LogInfo(null, "Running diagnostics for schools.");

            SettingsGateway settings = Settings();
            School[] schools = settings.Schools().Read(MainSettings().Schools);

            Logs().LogInfo(null, "Found " + (schools.Length) + " schools.");

            for (int i = 0; i < schools.Length; i++)
            {
                Logs().LogInfo(null, (i + 1) + "/" + (schools.Length) + " : " + schools[i].Name);

                TestsBasic testBasic = Diagnostics().Tests().Basic().Tests(schools[i]);
                testBasic.TestStarting += DefaultConsoleLog.Log;
                testBasic.TestMessage += DefaultConsoleLog.Log;
                testBasic.TestFailed += DefaultConsoleLog.Log;
                testBasic.TestSuccess += DefaultConsoleLog.Log;
                testBasic.TestCompleted += DefaultConsoleLog.Log;

                TestsAdvanced testAdvanced = Diagnostics().Tests().Advanced().Tests(schools[i], testBasic);
                testAdvanced.TestStarting += DefaultConsoleLog.Log;
                testAdvanced.TestMessage += DefaultConsoleLog.Log;
                testAdvanced.TestFailed += DefaultConsoleLog.Log;
                testAdvanced.TestSuccess += DefaultConsoleLog.Log;
                testAdvanced.TestCompleted += DefaultConsoleLog.Log;

                testAdvanced.ExecuteTests();
            }

            Logs().LogInfo(null, "Diagnostics complete.");
        }

        public ExtractorGateway Extractors()
        {
            return ExtractorGateway.Instance(this);
        }

        internal ExporterGateway Exporters()
        {
            return ExporterGateway.Instance(this);
        }

        /// <summary>
        /// Gives the platform name followed by the OS bitness, e.g. "Win32NT 64 Bit". The version
        /// numbers are left out, and the bitness is the operating system's, not the process's.
        /// </summary>
        internal string OSVersion()
        {
            string result = string.Empty;

            OperatingSystem os = System.Environment.OSVersion;
            result += os.Platform.ToString();

            if (System.Environment.Is64BitOperatingSystem)
            {
                result += " 64 Bit";
            }
            else
            {
                result += " 32 Bit";
            }

            return result;
        }

        /// <summary>
        /// Resolves the local host name through DNS and returns the first IPv4 address in the list.
        /// It returns an empty string when only IPv6 addresses or none come back, and a DNS failure
        /// throws SocketException to the caller.
        /// </summary>
        public string LocalIPAddress()
        {
            System.Net.IPHostEntry host;
            string result = string.Empty;

            host = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName());

            foreach (System.Net.IPAddress ip in host.AddressList)
            {
                if (ip.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                {
                    result = ip.ToString();
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Opens HKLM\SOFTWARE\Frog\Extractors\&lt;Name&gt; read-only in one call, so a missing key
        /// at any level gives null and the error below. The caller disposes the key.
        /// </summary>
        private RegistryKey RegEdit()
        {
            // Used only in the error message.
            string regEditPath = "HKEY_LOCAL_MACHINE/SOFTWARE/Frog/Extractors/" + this.Name();

            var key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Frog\\Extractors\\" + this.Name());

            if (key == null)
            {
                throw new Exception("Could not find registry key '" + regEditPath + "'.");
            }

            return key;
        }

    }

}
