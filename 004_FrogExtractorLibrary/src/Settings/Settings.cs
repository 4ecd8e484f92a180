/*
 * Defines the XML-serializable settings tree for one school and the School object that uses it to
 * reach the Frog server API. School is the root: its constructor builds Info, Logs, Settings and
 * Schedules, and many of its properties read and write straight through to Settings.Basic, so the
 * serialized Basic element is where those values live. The API path runs InitApiServer first,
 * which picks a server class from ExportVersion and the endpoint. GetRequestToken,
 * GetAuthorizationUri, GetAccessToken and ValidateOAuth then call into the ApiServer it built.
 * Email settings keep their password DES-encrypted behind a text prefix, and schedules carry
 * per-area extract flags and date ranges.
 */
using System;
using System.IO;
using System.Xml;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Net;
using LanroMex;
using LanroMex.Api;
using LanroMex.Api.Response;
using LanroMex.OAuth;
using LanroMex.OAuth.OAuth1;

namespace FrogExtractorLibrary.Settings
{
    /// <summary>
    /// Assessment section of a schedule: Extract is written as an XML attribute, while the date
    /// fields are child elements. DateType and LastDate start empty, and SpecificFrom and
    /// SpecificTo start at DateTime.MinValue, until they are set or read from XML.
    /// </summary>
    [XmlRoot(ElementName = "Assessment")]
    public class SchoolSchedulesAssessment
    {
        #region Attribute
        private bool extract;
        [XmlAttribute(AttributeName = "Extract")]
        public bool Extract { get { return this.extract; } set { this.extract = value; } }
        #endregion

        #region Attributes
        private String date_type = String.Empty;
        [XmlElement(ElementName = "DateType")]
        public String DateType { get { return this.date_type; } set { this.date_type = value; } }

        private String last_date = String.Empty;
        [XmlElement(ElementName = "LastDate")]
        public String LastDate { get { return this.last_date; } set { this.last_date = value; } }

        private DateTime specific_from = DateTime.MinValue;
        [XmlElement(ElementName = "SpecificFrom")]
        public DateTime SpecificFrom { get { return this.specific_from; } set { this.specific_from = value; } }

        private DateTime specific_to = DateTime.MinValue;
        [XmlElement(ElementName = "SpecificTo")]
        public DateTime SpecificTo { get { return this.specific_to; } set { this.specific_to = value; } }
        #endregion
    }

    /// <summary>
    /// Same shape as the Assessment section, read from and written to the AttendanceLes element of
    /// a schedule.
    /// </summary>
    [XmlRoot(ElementName = "AttendanceLes")]
    public class SchoolSchedulesAttendanceLes
    {
        #region Attribute
        private bool extract;
        [XmlAttribute(AttributeName = "Extract")]
        public bool Extract { get { return this.extract; } set { this.extract = value; } }
        #endregion

        #region Attributes
        private String date_type = String.Empty;
        [XmlElement(ElementName = "DateType")]
        public String DateType { get { return this.date_type; } set { this.date_type = value; } }

        private String last_date = String.Empty;
        [XmlElement(ElementName = "LastDate")]
        public String LastDate { get { return this.last_date; } set { this.last_date = value; } }

        private DateTime specific_from = DateTime.MinValue;
        [XmlElement(ElementName = "SpecificFrom")]
        public DateTime SpecificFrom { get { return this.specific_from; } set { this.specific_from = value; } }

        private DateTime specific_to = DateTime.MinValue;
        [XmlElement(ElementName = "SpecificTo")]
        public DateTime SpecificTo { get { return this.specific_to; } set { this.specific_to = value; } }
        #endregion
    }

    /// <summary>
    /// Same shape again, for the AttendanceReg element of a schedule.
    /// </summary>
    [XmlRoot(ElementName = "AttendanceReg")]
    public class SchoolSchedulesAttendanceReg
    {
        #region Attribute
        private bool extract;
        [XmlAttribute(AttributeName = "Extract")]
        public bool Extract { get { return this.extract; } set { this.extract = value; } }
        #endregion

        #region Attributes
        private String date_type = String.Empty;
        [XmlElement(ElementName = "DateType")]
        public String DateType { get { return this.date_type; } set { this.date_type = value; } }

        private String last_date = String.Empty;
        [XmlElement(ElementName = "LastDate")]
        public String LastDate { get { return this.last_date; } set { this.last_date = value; } }

        private DateTime specific_from = DateTime.MinValue;
        [XmlElement(ElementName = "SpecificFrom")]
        public DateTime SpecificFrom { get { return this.specific_from; } set { this.specific_from = value; } }

        private DateTime specific_to = DateTime.MinValue;
        [XmlElement(ElementName = "SpecificTo")]
        public DateTime SpecificTo { get { return this.specific_to; } set { this.specific_to = value; } }
        #endregion
    }

    /// <summary>
    /// One named schedule: its key is an XML attribute, and its name, description and export flag
    /// are child elements. Each area section is created in the field initializers, so a freshly
    /// built schedule has no null sections.
    /// </summary>
    [XmlRoot(ElementName = "Schedule")]
    public class SchoolSchedule
    {
        /// <summary>
        /// Public read/write with no XmlIgnore, so XmlSerializer writes it as an IsManual element
        /// under its property name.
        /// </summary>
        private bool is_manual;
        public bool IsManual { get { return this.is_manual; } set { this.is_manual = value; } }

        #region Attributes
        private String key = String.Empty;
        [XmlAttribute(AttributeName = "key")]
        public String Key { get { return this.key; } set { this.key = value; } }

        private String name = String.Empty;
        [XmlElement(ElementName = "name")]
        public String Name { get { return this.name; } set { this.name = value; } }

        private String description = String.Empty;
        [XmlElement(ElementName = "description")]
        public String Description { get { return this.description; } set { this.description = value; } }

        /// <summary>
        /// Export starts true, so a schedule whose XML lacks the export element is exported.
        /// </summary>
        private Boolean export = true;
        [XmlElement(ElementName = "export")]
        public Boolean Export { get { return this.export; } set { this.export = value; } }
        #endregion

        #region Objects
        private SchoolSchedulesBasic basic = new SchoolSchedulesBasic();
        [XmlElement(ElementName = "Basic")]
        public SchoolSchedulesBasic Basic { get { return this.basic; } set { this.basic = value; } }

        private SchoolSchedulesPhotos photos = new SchoolSchedulesPhotos();
        [XmlElement(ElementName = "Photos")]
        public SchoolSchedulesPhotos Photos { get { return this.photos; } set { this.photos = value; } }

        private SchoolSchedulesBehaviour behaviour = new SchoolSchedulesBehaviour();
        [XmlElement(ElementName = "Behaviour")]
        public SchoolSchedulesBehaviour Behaviour { get { return this.behaviour; } set { this.behaviour = value; } }

        private SchoolSchedulesAttendanceReg attendance_reg = new SchoolSchedulesAttendanceReg();
        [XmlElement(ElementName = "AttendanceReg")]
        public SchoolSchedulesAttendanceReg AttendanceReg { get { return this.attendance_reg; } set { this.attendance_reg = value; } }

        private SchoolSchedulesAttendanceLes attendance_les = new SchoolSchedulesAttendanceLes();
        [XmlElement(ElementName = "AttendanceLes")]
        public SchoolSchedulesAttendanceLes AttendanceLes { get { return this.attendance_les; } set { this.attendance_les = value; } }

        private SchoolSchedulesAssessment assessment = new SchoolSchedulesAssessment();
        [XmlElement(ElementName = "Assessment")]
        public SchoolSchedulesAssessment Assessment { get { return this.assessment; } set { this.assessment = value; } }
        #endregion

        /// <summary>
        /// XmlSerializer calls this parameterless constructor when reading XML. Each loaded
        /// schedule therefore first gets a random GUID key and the name "Test", which the key
        /// attribute and name element replace when they are present.
        /// </summary>
        public SchoolSchedule()
        {
            this.key = Guid.NewGuid().ToString();
            this.name = "Test";
        }

        /// <summary>
        /// Only the key is set here; name and description stay empty.
        /// </summary>
        public SchoolSchedule( String key )
        {
            this.key = key;
        }
    }

    /// <summary>
    /// Plain list of schedules; School maps it with XmlArray so the items appear as Schedule
    /// elements inside Schedules.
    /// </summary>
    [XmlRoot(ElementName = "Schedules")]
    public class SchoolSchedules : List<SchoolSchedule>
    {
        public SchoolSchedules()
        {
            
        }

        /// <summary>
        /// Linear search by exact, case-sensitive key; if keys repeat, the first match wins.
        /// </summary>
        public SchoolSchedule GetByKey( String key )
        {
            // Default result when nothing matches: a new schedule with a fresh random key and the
            // name "Test". It is not null and is not added to this list, so callers always get an
            // object back.
            SchoolSchedule result = new SchoolSchedule();

            foreach (SchoolSchedule schedule in this)
            {
                if ( schedule.Key == key)
                {
                    result = schedule;
                    break;
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Last failure and last success times for one export area; both start null, meaning no run has
    /// been recorded.
    /// </summary>
    [XmlRoot(ElementName = "SchoolLogsExport")]
    public class SchoolLogsExport
    {
        [XmlElement(ElementName = "LastFailure")]
        public DateTime? LastFailure
        {
            get;
            set;
        }

        [XmlElement(ElementName = "LastSuccess")]
        public DateTime? LastSuccess
        {
            get;
            set;
        }

        public SchoolLogsExport()
        {
            this.LastFailure = null;
            this.LastSuccess = null;
        }
    }

    /// <summary>
    /// Holds one SchoolLogsExport per export area, each under its own element name inside
    /// ExportLogs.
    /// </summary>
    [XmlRoot(ElementName = "ExportLogs")]
    public class SchoolLogs
    {
        [XmlElement(ElementName = "Basic")]
        public SchoolLogsExport Basic
        {
            get;
            set;
        }

        [XmlElement(ElementName = "Assessment")]
        public SchoolLogsExport Assessment
        {
            get;
            set;
        }

        [XmlElement(ElementName = "Behaviour")]
        public SchoolLogsExport Behaviour
        {
            get;
            set;
        }

        [XmlElement(ElementName = "AttendanceRegistration")]
        public SchoolLogsExport AttendanceRegistration
        {
            get;
            set;
        }

        [XmlElement(ElementName = "AttendanceLesson")]
        public SchoolLogsExport AttendanceLesson
        {
            get;
            set;
        }

        [XmlElement(ElementName = "PhotosStaff")]
        public SchoolLogsExport PhotosStaff
        {
            get;
            set;
        }

        [XmlElement(ElementName = "PhotosStudents")]
        public SchoolLogsExport PhotosStudents
        {
            get;
            set;
        }

        [XmlElement(ElementName = "Documents")]
        public SchoolLogsExport Documents
        {
            get;
            set;
        }

        [XmlElement(ElementName = "DocumentCategories")]
        public SchoolLogsExport DocumentCategories
        {
            get;
            set;
        }

        /// <summary>
        /// Creates an empty log for each area assigned below; values read from XML overwrite them
        /// on load.
        /// </summary>
        public SchoolLogs()
        {
            this.Basic = new SchoolLogsExport();
            this.Assessment = new SchoolLogsExport();
            this.Behaviour = new SchoolLogsExport();
            this.AttendanceRegistration = new SchoolLogsExport();
            this.AttendanceLesson = new SchoolLogsExport();
            this.PhotosStaff = new SchoolLogsExport();
            this.PhotosStudents = new SchoolLogsExport();
            this.Documents = new SchoolLogsExport();
        }
    }

    /// <summary>
    /// Describes one custom setting by key, name, default value and description. It has no
    /// parameterless constructor, so XmlSerializer cannot create it on its own.
    /// </summary>
    public class Custom
    {
        private bool storeEncrypted;

        private String key = String.Empty;
        public String Key { get { return this.key; } set { this.key = value; } }

        private String name = String.Empty;
        public String Name { get { return this.name; } set { this.name = value; } }

        private String default_value = String.Empty;
        public String DefaultValue { get { return this.default_value; } set { this.default_value = value; } }

        private String description = String.Empty;
        public String Description { get { return this.description; } set { this.description = value; } }

        /// <summary>
        /// Required starts true.
        /// </summary>
        private bool required = true;
        public bool Required { get { return this.required; } set { this.required = value; } }

        public bool StoreEncrypted
        {
            get
            {
                return this.storeEncrypted;
            }
            set
            {
                this.storeEncrypted = value;
            }
        }

        /// <summary>
        /// DataType starts as String and may only be set to a type in allowedTypes.
        /// </summary>
        private Type dataType = typeof(String);
        private List<Type> allowedTypes = new List<Type> { typeof(String), typeof(Boolean) };
        public Type DataType
        {
            get
            {
                return this.dataType;
            }

            // Setting any type other than String or Boolean throws a general Exception naming the
            // type and leaves the current type unchanged. For example, typeof(int) raises "Type
            // Int32 is not in allowed types.". A null value also fails the check, and reading its
            // Name then throws NullReferenceException.
            set
            {
                if(this.allowedTypes.Contains(value))
                {
                    this.dataType = value;
                }
                else
                {
                    throw new Exception(String.Format("Type {0} is not in allowed types.", value.Name));
                }
                
            }
        }

        /// <summary>
        /// Only the key is set; every other member keeps its field default.
        /// </summary>
        public Custom( string key )
        {
            this.key = key;
        }
    }


    /// <summary>
    /// Root object for one school's saved settings, plus the runtime state needed to talk to its
    /// Frog server.
    /// </summary>
    [XmlRoot(ElementName = "School")]
    public class School
    {

        #region Attributes
        /// <summary>
        /// Cached result of the last RefreshPep call. It stays false until RefreshPep runs and,
        /// being private, is never serialized.
        /// </summary>
        private Boolean pep = false;
        /// <summary>
        /// Public read/write with no XmlIgnore, so it is stored in the XML as ForcePep. When true,
        /// it makes HasPep report true for every endpoint except IAmLearning.
        /// </summary>
        public Boolean ForcePep { get; set; }

        /// <summary>
        /// Maps Settings.Basic.ExportVersion to the server class that InitApiServer builds: 1 gives
        /// the Fdp server and 2 the Fos server. Any other number makes InitApiServer throw.
        /// </summary>
        private Dictionary<int, Type> versionDictionary = new Dictionary<int, Type>
        {
            {
                1,
                typeof(LanroMex.Fdp.Server)
            },
            {
                2,
                typeof(LanroMex.Fos.Server)
            }
        };

        private Guid local_extract_guid = Guid.Empty;

        [XmlElement(ElementName = "ExportLogs")]
        public SchoolLogs Logs
        {
            get;
            set;
        }

        [XmlElement(ElementName = "Info")]
        public SchoolInfo Info
        {
            get;
            set;
        }


        /// <summary>
        /// Set only by InitApiServer. It is null until that method runs, and also when no Frog
        /// server name is stored, so the token methods need InitApiServer called first.
        /// </summary>
        [XmlIgnore]
        public Server ApiServer { get; private set; }

        
        [XmlIgnore]
        public FrogExtractorLibrary.Diagnostics.TestCache TestCache
        {
            get;
            set;
        }
        #endregion

        #region Attributes Access
        /// <summary>
        /// Read-only view of Info.Guid; XmlIgnore keeps it out of the XML because Info already
        /// stores it.
        /// </summary>
        [XmlIgnore]
        public Guid Guid
        {
            get { return this.Info.Guid; }
        }

        [XmlIgnore]
        public string CurrentFrogExtractUUID { get; set; }

        [XmlIgnore]
        public String Name
        {
            get { return this.Info.Name; }
            set { this.Info.Name = value; }
        }

        [XmlIgnore]
        public String Description
        {
            get { return this.Info.Description; }
            set { this.Info.Description = value; }
        }
        #endregion

        #region Settings Access
        /// <summary>
        /// Not ignored, so it is serialized under the default element name Settings. The
        /// pass-through properties below are XmlIgnore, so each value is written only once, inside
        /// Settings.
        /// </summary>
        public SchoolSettings Settings { get; set; }

        /// <summary>
        /// The properties from LACode through BypassProxy read and write Settings.Basic directly,
        /// so they throw NullReferenceException if Settings or Settings.Basic has been set to null.
        /// </summary>
        [XmlIgnore]
        public String LACode
        {
            get { return this.Settings.Basic.LACode; }
            set { this.Settings.Basic.LACode = value; }
        }

        [XmlIgnore]
        public String SchoolCode
        {
            get { return this.Settings.Basic.SchoolCode; }
            set { this.Settings.Basic.SchoolCode = value; }
        }

        [XmlIgnore]
        public String FrogServer
        {
            get { return this.Settings.Basic.FrogServer; }
            set { this.Settings.Basic.FrogServer = value; }
        }

        [XmlIgnore]
        public FrogExtractorLibrary.EndPoint EndPoint
        {
            get { return this.Settings.Basic.EndPoint; }
            set { this.Settings.Basic.EndPoint = value; }
        }

        [XmlIgnore]
        public String OAuthPrivate
        {
            get { return this.Settings.Basic.OAuthPrivate; }
            set { this.Settings.Basic.OAuthPrivate = value; }
        }

        [XmlIgnore]
        public String OAuthPublic
        {
            get { return this.Settings.Basic.OAuthPublic; }
            set { this.Settings.Basic.OAuthPublic = value; }
        }

        [XmlIgnore]
        public String ProxyHost
        {
            get { return this.Settings.Basic.ProxyHost; }
            set { this.Settings.Basic.ProxyHost = value; }
        }

        [XmlIgnore]
        public String ProxyPort
        {
            get { return this.Settings.Basic.ProxyPort; }
            set { this.Settings.Basic.ProxyPort = value; }
        }

        [XmlIgnore]
        public String ProxyUsername
        {
            get { return this.Settings.Basic.ProxyUsername; }
            set { this.Settings.Basic.ProxyUsername = value; }
        }

        [XmlIgnore]
        public String ProxyPassword
        {
            get { return this.Settings.Basic.ProxyPassword; }
            set { this.Settings.Basic.ProxyPassword = value; }
        }

        [XmlIgnore]
        public Boolean BypassProxy
        {
            get { return this.Settings.Basic.BypassProxy; }
            set { this.Settings.Basic.BypassProxy = value; }
        }

        /// <summary>
        /// Read-only; replacing the Customs object has to go through Settings.
        /// </summary>
        [XmlIgnore]
        public SchoolSettingsCustoms CustomSettings
        {
            get { return this.Settings.Customs; }
        }
        #endregion

        #region Non XML Settings
        /// <summary>
        /// The values in this region, except SSL, are never serialized, so they must be set again
        /// after each load.
        /// </summary>
        [XmlIgnore]
        public String Location { get; set; }

        [XmlIgnore]
        public String Database { get; set; }

        [XmlIgnore]
        public String Server { get; set; }

        [XmlIgnore]
        public String Username { get; set; }

        [XmlIgnore]
        public String Password { get; set; }

        [XmlIgnore]
        public String AcademicYear { get; set; }

        /// <summary>
        /// Unlike its neighbours in this region, SSL is stored: it passes through to
        /// Settings.Basic.Ssl, which is serialized.
        /// </summary>
        [XmlIgnore]
        public Boolean SSL
        {
            get { return this.Settings.Basic.Ssl; }
            set { this.Settings.Basic.Ssl = value; }
        }
        #endregion

        #region Objects
        /// <summary>
        /// Writes the list as a Schedules element holding one Schedule element per item.
        /// </summary>
        [XmlArray("Schedules"), XmlArrayItem(typeof(SchoolSchedule), ElementName = "Schedule")]
        public SchoolSchedules Schedules { get; set; }

        #endregion

        /// <summary>
        /// Every nested object is created here, so a new School, including one XmlSerializer is
        /// filling in, never starts with null Info, Logs, Settings or Schedules.
        /// </summary>
        public School()
        {
            this.ForcePep = false;
            this.Info = new SchoolInfo();
            this.Logs = new SchoolLogs();
            this.Settings = new SchoolSettings();
            this.Schedules = new SchoolSchedules();
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so Info exists before the name and
        /// description are written to it.
        /// </summary>
        public School(String name, String description) : this()
        {
            this.Info.Name = name;
            this.Info.Description = description;
        }

        /// <summary>
        /// Asks the controller's Frog gateway whether parental engagement is valid for this school
        /// and caches the answer for HasPep. The result is held only in memory.
        /// </summary>
        public void RefreshPep( Controller controller)
        {
            this.pep = controller.FrogGateway().ValidateParentalEngagement( this );
        }
     
        /// <summary>
        /// The order of checks matters. An IAmLearning endpoint returns false even when ForcePep is
        /// set; otherwise ForcePep returns true; only after both is the cached RefreshPep result
        /// used.
        /// </summary>
        public Boolean HasPep()
        {
            if (this.EndPoint == EndPoint.IAmLearning)
            {
                return false;
            }
            else if (this.ForcePep)
            {
                return true;
            }
            else
            {
                return this.pep;
            }
        }

        public WebProxy GetProxy()
        {
            // With no host or no port, an empty WebProxy with no address is returned rather than
            // null.
            WebProxy webProxy = new WebProxy();

            if (!String.IsNullOrEmpty(this.ProxyHost) && !String.IsNullOrEmpty(this.ProxyPort))
            {
                // int.Parse throws FormatException for a non-numeric port and OverflowException
                // for one beyond the int range; for example, "8080" becomes 8080.
                int portNumber = int.Parse(this.ProxyPort);
                webProxy = new WebProxy(this.ProxyHost, portNumber);
                // Credentials are attached only when both username and password differ from the
                // empty string; otherwise the proxy is used without them.
                if ((this.ProxyUsername != String.Empty) && (this.ProxyPassword != String.Empty))
                {
                    webProxy.Credentials = new NetworkCredential(this.ProxyUsername, this.ProxyPassword);
                }
            }

            return webProxy;
        }

        /// <summary>
        /// Starts the OAuth 1 flow on ApiServer, so InitApiServer must have run first.
        /// </summary>
        public void GetRequestToken()
        {
            switch (this.EndPoint)
            {
                case EndPoint.Frog3:
                    // Frog3 gets a callback made from the full server address plus the login
                    // callback path, so the browser returns to the Frog server after consent.
                    this.ApiServer.GetOAuthRequestToken((this.FullFrogServer() + "/app/login/?action=callback"));
                    break;
                default: 
                    // Every other endpoint uses "oob", the OAuth 1 out-of-band value, so the
                    // verifier is shown to the user instead of being sent to a callback.
                    this.ApiServer.GetOAuthRequestToken("oob");
                    break;
            }
        }

        /// <summary>
        /// Meant to be called after GetRequestToken, since ApiServer builds the authorization URI
        /// from the request token it holds.
        /// </summary>
        public String GetAuthorizationUri()
        {
            return this.ApiServer.GetOAuthAuthorizationUri();
        }

        /// <summary>
        /// Last OAuth step: exchanges the verifier for an access token and stores its key and
        /// secret in Settings.Basic. There they are serialized and picked up by the next
        /// InitApiServer call.
        /// </summary>
        public void GetAccessToken(String oauthVerifier)
        {
            AccessToken accessToken = this.ApiServer.GetOAuthAccessToken(oauthVerifier);
            this.Settings.Basic.OAuthPublic = accessToken.Key;
            this.Settings.Basic.OAuthPrivate = accessToken.Secret;
        }

        /// <summary>
        /// With bypass true, a status with code 0 and "Success" is made locally and the server is
        /// never contacted, so this works even while ApiServer is null.
        /// </summary>
        public ResponseStatus ValidateOAuth(bool bypass)
        {
            if (bypass)
            {
                return new ResponseStatus(0, "Success");
            }
            return this.ApiServer.ValidateOAuth();
        }

        /// <summary>
        /// Builds ApiServer from the stored server name, export version, endpoint and tokens; call
        /// it again after any of those change.
        /// </summary>
        public void InitApiServer( String consumerPublic, String consumerSecret )
        {
            // An empty or null server name skips all of this and leaves ApiServer null.
            if (!String.IsNullOrEmpty(this.Settings.Basic.FrogServer))
            {
                int version = this.Settings.Basic.ExportVersion;

                // The version is checked even when the FrogOS branch below will replace the
                // server. For example, ExportVersion 3 throws here for every endpoint.
                if (!this.versionDictionary.ContainsKey(version))
                {
                    throw new Exception("Invalid version, no relatedserver type.");
                }

                // Uses reflection to find a public constructor taking a server address, a consumer
                // and an access token, because the concrete type depends on the version.
                var serverConstructor = this.versionDictionary[version].GetConstructor(new Type[] { typeof(String), typeof(Consumer), typeof(AccessToken) });

                // This server gets the full address, the consumer key pair passed in, and the
                // stored OAuth public and private values as its access token. No proxy is passed
                // on this path.
                this.ApiServer = (Server)serverConstructor.Invoke(new object[] { this.FullFrogServer(), new LanroMex.OAuth.OAuth1.Consumer(consumerPublic, consumerSecret), new LanroMex.OAuth.OAuth1.AccessToken(this.OAuthPublic, this.OAuthPrivate) });



                // For FrogOS, the server built above is discarded. It is replaced by an Fdp server
                // given the proxy from GetProxy and explicit API, request-token, consent and
                // access-token paths.
                if (EndPoint == EndPoint.FrogOS)
                {

                    this.ApiServer = new LanroMex.Fdp.Server(this.FullFrogServer(),
                                                              this.GetProxy(), new Consumer(consumerPublic, consumerSecret), new AccessToken(this.OAuthPublic, this.OAuthPrivate), "/api/2/", "/api/2/oauth1.php/request-token", "/app/oauthconsent", "/api/2/oauth1.php/access-token");
                }
                    
            }
            else
            {
                this.ApiServer = null;
            }
        }

        /// <summary>
        /// Builds the LA/school prefix for Frog IDs. For example, LACode "123" and SchoolCode
        /// "4567" give "123/4567/", and passing false gives an empty string.
        /// </summary>
        public String FrogIDPrefix(Boolean includePrefix)
        {
            if (includePrefix)
            {
                return this.LACode + "/" + this.SchoolCode + "/";
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Prefixes the stored server name with a scheme and adds nothing else.
        /// </summary>
        public String FullFrogServer()
        {
            String location = String.Empty;

            // http is used only when SSL is off and the endpoint is not FrogOS. Ssl false with
            // Frog3 yields the http scheme, while Ssl false with FrogOS still yields https.
            if (!this.SSL && this.EndPoint != EndPoint.FrogOS)
            {
                location = "http://" + this.Settings.Basic.FrogServer;
            }
            else
            {
                location = "https://" + this.Settings.Basic.FrogServer;
            }


            return location;
        }
    }

    /// <summary>
    /// Staff and student photo flags, both written as XML attributes and false by default.
    /// </summary>
    [XmlRoot(ElementName = "Photos")]
    public class SchoolSchedulesPhotos
    {
        #region Attributes
        private bool staff;
        [XmlAttribute(AttributeName = "Staff")]
        public bool Staff { get { return this.staff; } set { this.staff = value; } }

        private bool students;
        [XmlAttribute(AttributeName = "Students")]
        public bool Students { get { return this.students; } set { this.students = value; } }
        #endregion
    }

    /// <summary>
    /// Document extract options; the Cache list is written as a Caches element with Cache items.
    /// </summary>
    [XmlRoot(ElementName = "Documents")]
    public class SchoolSettingsDocuments
    {
        [XmlElement(ElementName = "ExtractWithNoStatus")]
        public bool ExtractWithNoStatus
        {
            get;
            set;
        }

        [XmlElement(ElementName = "SupportLastExtractDates")]
        public bool SupportLastExtractDates { get; set; }

        [XmlElement(ElementName = "ExtractOlderThanAYear")]
        public bool ExtractOlderThanAYear { get; set; }

        [XmlElement(ElementName = "LastExtract")]
        public DateTime LastExtract { get; set; }

        [XmlArray(ElementName = "Caches"), XmlArrayItem(ElementName = "Cache")]
        public SchoolSettingsDocumentsCaches Cache { get; set; }

        /// <summary>
        /// Starting values: documents without a status are skipped, SupportLastExtractDates is on,
        /// nothing older than a year is extracted, LastExtract is DateTime.MinValue, and the cache
        /// list is empty.
        /// </summary>
        public SchoolSettingsDocuments()
        {
            this.ExtractWithNoStatus = false;
            this.SupportLastExtractDates = true;
            this.ExtractOlderThanAYear = false;
            this.LastExtract = DateTime.MinValue;
            this.Cache = new SchoolSettingsDocumentsCaches();
        }
    }

    [XmlRoot(ElementName = "Staff")]
    public class SchoolSettingsBasicUsersStaff
    {
        [XmlElement(ElementName = "Email")]
        public bool Email
        {
            get;
            set;
        }

        /// <summary>
        /// Staff email extraction is on by default.
        /// </summary>
        public SchoolSettingsBasicUsersStaff()
        {
            this.Email = true;
        }
    }

    [XmlRoot(ElementName = "Parents")]
    public class SchoolSettingsBasicUsersParents
    {
        [XmlElement(ElementName = "Email")]
        public bool Email
        {
            get;
            set;
        }

        [XmlElement(ElementName = "TelNumbers")]
        public bool TelNumbers
        {
            get;
            set;
        }

        [XmlElement(ElementName = "MobileNumbers")]
        public bool MobileNumbers
        {
            get;
            set;
        }

        /// <summary>
        /// All three parent contact fields are on by default.
        /// </summary>
        public SchoolSettingsBasicUsersParents()
        {
            this.Email = true;
            this.TelNumbers = true;
            this.MobileNumbers = true;
        }
    }

    [XmlRoot(ElementName = "Students")]
    public class SchoolSettingsBasicUsersStudents
    {
        [XmlElement(ElementName = "Email")]
        public bool Email
        {
            get;
            set;
        }

        [XmlElement(ElementName = "ContextualData")]
        public bool ContextualData
        {
            get;
            set;
        }

        [XmlElement(ElementName = "SENProvisions")]
        public bool SENProvisions
        {
            get;
            set;
        }

        /// <summary>
        /// Email and contextual data are on by default; SEN provisions are off.
        /// </summary>
        public SchoolSettingsBasicUsersStudents()
        {
            this.Email = true;
            this.ContextualData = true;
            this.SENProvisions = false;
        }
    }

    [XmlRoot(ElementName = "Users")]
    public class SchoolSettingsBasicUsers
    {
        [XmlElement(ElementName = "Parents")]
        public SchoolSettingsBasicUsersParents Parents
        {
            get;
            set;
        }

        [XmlElement(ElementName = "Staff")]
        public SchoolSettingsBasicUsersStaff Staff
        {
            get;
            set;
        }

        [XmlElement(ElementName = "Students")]
        public SchoolSettingsBasicUsersStudents Students
        {
            get;
            set;
        }

        /// <summary>
        /// Creates all three groups, so the Users element is never missing a child object after
        /// construction.
        /// </summary>
        public SchoolSettingsBasicUsers()
        {
            this.Students = new SchoolSettingsBasicUsersStudents();
            this.Staff = new SchoolSettingsBasicUsersStaff();
            this.Parents = new SchoolSettingsBasicUsersParents();
        }
    }

    /// <summary>
    /// Outgoing email settings; the password is held in encrypted form.
    /// </summary>
    [XmlRoot(ElementName = "Email")]
    public class SchoolSettingsEmail
    {
        /// <summary>
        /// Fixed 8-byte DES key and IV used by both Encrypt and Decrypt. DES needs exactly 8 bytes
        /// for each, and each ASCII string yields 8.
        /// </summary>
        private byte[] enc_key = Encoding.ASCII.GetBytes("gVPnl512");
        private byte[] enc_vec = Encoding.ASCII.GetBytes("Xb2B6ueA");

        # region Private Vars
        private string password = String.Empty;
        #endregion

        #region XML Attributes
        [XmlElement(ElementName = "SendEmails")]
        public Boolean SendEmails { get; set; }

        [XmlElement(ElementName = "UseSSL")]
        public Boolean UseSSL { get; set; }

        [XmlElement(ElementName = "From")]
        public String From { get; set; }

        [XmlElement(ElementName = "To")]
        public String To { get; set; }

        [XmlElement(ElementName = "Port")]
        public int Port { get; set; }

        [XmlElement(ElementName = "Host")]
        public String Host { get; set; }

        [XmlElement(ElementName = "Username")]
        public String Username { get; set; }

        /// <summary>
        /// The getter returns the stored encrypted text with its prefix; pass it to Decrypt to get
        /// the plain password. The setter encrypts, but keeps any value that already carries the
        /// prefix, so encrypted XML read back in is not encrypted twice.
        /// </summary>
        [XmlElement(ElementName = "Password")]
        public String Password
        {
            get { return this.password; }
            set { this.password = this.Encrypt(value); }
        }
        #endregion

        #region Encrypt Decrypt
        /// <summary>
        /// Assigning String.Empty to Password still runs Encrypt, so even a new object holds an
        /// encrypted empty password, not an empty string.
        /// </summary>
        public SchoolSettingsEmail()
        {
            //Defaults
            this.SendEmails = false;
            this.UseSSL = true;

            this.From = String.Empty;
            this.To = String.Empty;
            // Port 25 is the standard SMTP port.
            this.Port = 25;
            this.Host = String.Empty;
            this.Username = String.Empty;
            this.Password = String.Empty;
        }

        /// <summary>
        /// A value counts as encrypted only when it starts with the nine-character prefix, compared
        /// with the invariant culture. Null and empty values return false.
        /// </summary>
        public Boolean IsEncrypted(String value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return false;
            }

            if (value.StartsWith("!=!enc!=!", StringComparison.InvariantCulture))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Strips the nine-character prefix, decodes the Base64 remainder and reads it back through
        /// a DES decryptor. Values without the prefix, including null and empty, are returned
        /// unchanged. Invalid Base64 after the prefix makes Convert.FromBase64String throw
        /// FormatException.
        /// </summary>
        public String Decrypt(String value)
        {
            if (this.IsEncrypted(value))
            {
                value = value.Remove(0, 9);
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                MemoryStream stream = new MemoryStream(Convert.FromBase64String(value));
                CryptoStream cryptoStream = new CryptoStream(stream, provider.CreateDecryptor(this.enc_key, this.enc_vec), CryptoStreamMode.Read);
                return new StreamReader(cryptoStream).ReadToEnd();
            }
            else
            {
                return value;
            }
        }

        /// <summary>
        /// Values that already carry the prefix are returned unchanged, so calling this twice has
        /// no further effect.
        /// </summary>
        public String Encrypt(String value)
        {
            if (this.IsEncrypted(value))
            {
                return value;
            }
            else
            {
                DESCryptoServiceProvider provider = new DESCryptoServiceProvider();
                MemoryStream stream = new MemoryStream();
                CryptoStream cryptoStream = new CryptoStream(stream, provider.CreateEncryptor(this.enc_key, this.enc_vec), CryptoStreamMode.Write);
                // The StreamWriter encodes the text as UTF-8 into the crypto stream.
                // FlushFinalBlock then writes the padded last block, without which the final bytes
                // would not reach the memory stream.
                StreamWriter writer = new StreamWriter(cryptoStream);
                writer.Write(value);
                writer.Flush();
                cryptoStream.FlushFinalBlock();
                writer.Flush();
                // GetBuffer returns the whole internal array, which can be longer than the data,
                // so only stream.Length bytes are encoded. An empty password pads to one 8-byte
                // DES block, which becomes 12 Base64 characters, so the stored value is the
                // 9-character prefix plus 12 characters.
                return "!=!enc!=!" + Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length);
            }
        }
        #endregion
    }

    /// <summary>
    /// Connection and extract basics for a school; School exposes most of these through
    /// pass-through properties.
    /// </summary>
    [XmlRoot(ElementName = "Basic")]
    public class SchoolSettingsBasic
    {
        [XmlElement(ElementName = "LACode")]
        public String LACode { get; set; }

        [XmlElement(ElementName = "SchoolCode")]
        public String SchoolCode { get; set; }

        [XmlElement(ElementName = "FrogServer")]
        public String FrogServer { get; set; }

        [XmlElement(ElementName = "EndPoint")]
        public EndPoint EndPoint { get; set; }

        [XmlElement(ElementName = "OAuthPrivate")]
        public String OAuthPrivate { get; set; }

        [XmlElement(ElementName = "OAuthPublic")]
        public String OAuthPublic { get; set; }

        [XmlElement(ElementName = "ProxyHost")]
        public String ProxyHost { get; set; }

        [XmlElement(ElementName = "ProxyPort")]
        public String ProxyPort { get; set; }

        [XmlElement(ElementName = "ProxyUsername")]
        public String ProxyUsername { get; set; }

        [XmlElement(ElementName = "ProxyPassword")]
        public String ProxyPassword { get; set; }

        [XmlElement(ElementName = "BypassProxy")]
        public Boolean BypassProxy { get; set; }

        [XmlElement(ElementName = "Ssl")]
        public Boolean Ssl { get; set; }

        [XmlElement(ElementName = "Retries")]
        public int Retries { get; set; }

        [XmlElement(ElementName = "ExtractVersion")]
        public int ExtractVersion { get; set; }

        [XmlElement(ElementName = "ExportVersion")]
        public int ExportVersion { get; set; }

        [XmlElement(ElementName = "Users")]
        public SchoolSettingsBasicUsers Users
        {
            get;
            set;
        }

        /// <summary>
        /// Starting values: every string is empty, the endpoint is Frog3, SSL is on, retries are 3,
        /// and extract and export versions are 1, which InitApiServer maps to the Fdp server.
        /// </summary>
        public SchoolSettingsBasic()
        {
            this.LACode = String.Empty;
            this.SchoolCode = String.Empty;
            this.FrogServer = String.Empty;
            this.EndPoint = EndPoint.Frog3;
            this.OAuthPrivate = String.Empty;
            this.OAuthPublic = String.Empty;
            this.ProxyHost = String.Empty;
            this.ProxyPort = String.Empty;
            this.ProxyUsername = String.Empty;
            this.ProxyPassword = String.Empty;
            this.BypassProxy = false;
            this.Ssl = true;
            this.Retries = 3;
            this.ExtractVersion = 1;
            this.ExportVersion = 1;
            this.Users = new SchoolSettingsBasicUsers();
        }
    }

    /// <summary>
    /// Single flag for extracting academic years; false unless set or read from XML.
    /// </summary>
    [XmlRoot(ElementName = "Admin")]
    public class SchoolSettingsExtractAdmin
    {
        [XmlElement(ElementName = "AcademicYears")]
        public bool AcademicYears
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Group membership flags per group kind; all are false unless set or read from XML.
    /// </summary>
    [XmlRoot(ElementName = "GroupMembers")]
    public class SchoolSettingsExtractGroupMembers
    {
        [XmlElement(ElementName = "Teaching")]
        public bool Teaching
        {
            get;
            set;
        }

        [XmlElement(ElementName = "House")]
        public bool House
        {
            get;
            set;
        }

        [XmlElement(ElementName = "Other")]
        public bool Other
        {
            get;
            set;
        }

        [XmlElement(ElementName = "Registration")]
        public bool Registration
        {
            get;
            set;
        }

        [XmlElement(ElementName = "Year")]
        public bool Year
        {
            get;
            set;
        }
    }
}
