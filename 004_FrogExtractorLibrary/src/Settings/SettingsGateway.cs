/*
 * Defines the XML shape of a school's settings and the gateway that stores application-wide
 * settings. SchoolSettings groups basic, document and email settings, a list of keyed custom
 * values and a tree of boolean Extract flags, each mapped to an element by XmlSerializer
 * attributes. Custom values can be kept DES-encrypted in the XML, and SchoolSettingsCustoms
 * reconciles stored values with the program's required definitions, converting between plain and
 * encrypted storage. SettingsGateway is a single shared object that reads settings.xml from the
 * installation path, creating and saving defaults when it is missing, and hands out the schools
 * gateway.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using FrogExtractorLibrary.Settings.Schools;

namespace FrogExtractorLibrary.Settings
{
    /// <summary>
    /// Assessment extract switches; each flag is its own element and stays false when the element
    /// is absent from the file.
    /// </summary>
    [XmlRoot(ElementName = "Assessment")]
    public class SchoolSettingsExtractAssessment
    {
        [XmlElement(ElementName = "Aspects")]
        public bool Aspects { get; set; }
        [XmlElement(ElementName = "Results")]
        public bool Results { get; set; }
        [XmlElement(ElementName = "ResultSets")]
        public bool ResultSets { get; set; }

        [XmlElement(ElementName = "MarkSheets")]
        public bool MarkSheets { get; set; }
    }

    /// <summary>
    /// XmlRoot names the element only when this type is serialized on its own; nested under
    /// Extract, the name comes from the referencing property's XmlElement, and the inner Gradesets
    /// flag becomes a child element of the same name.
    /// </summary>
    [XmlRoot(ElementName = "Gradesets")]
    public class SchoolSettingsExtractGradesets
    {
        [XmlElement(ElementName = "Gradesets")]
        public bool Gradesets { get; set; }
        [XmlElement(ElementName = "History")]
        public bool History { get; set; }
        [XmlElement(ElementName = "Grades")]
        public bool Grades { get; set; }

    }

    [XmlRoot(ElementName = "Timetables")]
    public class SchoolSettingsExtractTimetables
    {
        [XmlElement(ElementName = "Lessons")]
        public bool Lessons { get; set; }
        [XmlElement(ElementName = "Days")]
        public bool Days { get; set; }
        [XmlElement(ElementName = "Periods")]
        public bool Periods { get; set; }
        [XmlElement(ElementName = "Instances")]
        public bool Instances { get; set; }
    }

    [XmlRoot(ElementName = "Settings")]
    public class SchoolSettings
    {

        /// <summary>
        /// XmlSerializer calls this constructor and then sets only the elements present in the
        /// file, so building every child here keeps them non-null when a partial file omits a
        /// section.
        /// </summary>
        public SchoolSettings()
        {
            Basic = new SchoolSettingsBasic();
            Documents = new SchoolSettingsDocuments();
            Email = new SchoolSettingsEmail();
            Customs = new SchoolSettingsCustoms();
            Extract = new SchoolSettingsExtract();
        }

        [XmlElement(ElementName = "Basic")]
        public SchoolSettingsBasic Basic { get; set; }
        [XmlElement(ElementName = "Documents")]
        public SchoolSettingsDocuments Documents { get; set; }
        [XmlElement(ElementName = "Email")]
        public SchoolSettingsEmail Email { get; set; }
        /// <summary>
        /// XmlArray writes a Customs wrapper element holding one Custom element per entry.
        /// </summary>
        [XmlArray(ElementName = "Customs")]
        [XmlArrayItem(typeof(SchoolSettingsCustom), ElementName = "Custom")]
        public SchoolSettingsCustoms Customs { get; set; }
        [XmlElement(ElementName = "Extract")]
        public SchoolSettingsExtract Extract { get; set; }

    }

    [XmlRoot(ElementName = "Custom")]
    public class SchoolSettingsCustom
    {

        /// <summary>
        /// Parameterless form needed by XmlSerializer; the deserialized key and value then replace
        /// these defaults.
        /// </summary>
        public SchoolSettingsCustom() : this(string.Empty, EncryptionType.None) { }

        public SchoolSettingsCustom(string key, EncryptionType encryptionType)
        {
            Key = key;
            // The value is created with its encryption type, so a DES setting starts as the
            // encrypted form of an empty string rather than as plain empty text.
            Value = new SchoolSettingsCustomValue(encryptionType);
        }

        [XmlAttribute(AttributeName = "key")]
        public string Key { get; set; }
        [XmlElement(ElementName = "Value")]
        public SchoolSettingsCustomValue Value { get; set; }

    }

    /// <summary>
    /// A List of keyed entries rather than a dictionary, so duplicate keys are possible and lookups
    /// are linear.
    /// </summary>
    [XmlRoot(ElementName = "Customs")]
    public class SchoolSettingsCustoms : List<SchoolSettingsCustom>
    {

        /// <summary>
        /// A faster way of accessing the settings by using its key. Sets and gets the decrypted value.
        /// </summary>
        public string this[string key]
        {
            get
            {
                // Inside this string indexer, this[i] with an int resolves to List's own indexer,
                // not back into this one; the first entry whose key matches wins, and a missing
                // key throws KeyNotFoundException instead of returning null.
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Key == key)
                    {
                        return this[i].Value.GetRealValue();
                    }
                }
                throw new KeyNotFoundException();
            }
            set
            {
                for (int i = 0; i < this.Count; i++)
                {
                    if (this[i].Key == key)
                    {
                        // Goes through SetRealValue, so the text is encrypted when the entry's
                        // Encryption asks for it; the setter only changes an existing key and
                        // cannot add one.
                        this[i].Value.SetRealValue(value);
                        return;
                    }
                }
                throw new KeyNotFoundException();
            }
        }

        /// <summary>
        /// Takes the given set of custom settings and uses it to ensure that all necessary custom settings for this school actually exist.
        /// </summary>
        public void CreateRequiredSettings(List<Custom> customDefinitions)
        {
            // Go through each given custom setting and check if there is a corresponding setting for the school.
            foreach (Custom cust in customDefinitions)
            {
                // Every school entry with a matching key is reconciled, not just the first, and
                // the definition counts as present once any match is found.
                bool created = false;
                foreach (SchoolSettingsCustom schoolSetting in this)
                {
                    if (schoolSetting.Key == cust.Key)
                    {
                        if (cust.DataType == typeof(string))
                        {
                            // Definition wants encryption but the entry is plain: Encryption is
                            // switched first so that SetRealValue stores the plain text in
                            // encrypted form; in the other order it would be stored plain again.
                            if (cust.StoreEncrypted && schoolSetting.Value.Encryption == EncryptionType.None)
                            {
                                schoolSetting.Value.Encryption = EncryptionType.DES;
                                schoolSetting.Value.SetRealValue(schoolSetting.Value.GetStoredValue());
                            }
                            else if (!cust.StoreEncrypted && schoolSetting.Value.Encryption != EncryptionType.None)
                            {
                                // Definition wants plain but the entry is encrypted: the value is
                                // decrypted while Encryption is still set, stored raw, and only
                                // then is Encryption cleared; reversing these steps would leave
                                // ciphertext marked as plain.
                                schoolSetting.Value.SetStoredValue(schoolSetting.Value.GetRealValue());
                                schoolSetting.Value.Encryption = EncryptionType.None;
                            }
                        }
                        else if (cust.DataType == typeof(bool))
                        {
                            // For a bool definition the stored text is passed back through
                            // SetRealValue under the entry's current Encryption; with None, Value
                            // ends up unchanged.
                            schoolSetting.Value.SetRealValue(schoolSetting.Value.GetStoredValue());
                        }
                        else
                        {
                            // Reached only for a matching key, so a definition of another type
                            // with no existing entry is still added below.
                            throw new Exception(string.Format("Unknown data type '{0}'.", cust.DataType.ToString()));
                        }
                        created = true;
                    }
                }
                if (!created)
                {
                    // Missing settings are appended with an empty value, encrypted with DES when
                    // the definition asks for it.
                    Add(new SchoolSettingsCustom(cust.Key, cust.StoreEncrypted ? EncryptionType.DES : EncryptionType.None));
                }
            }
        }

    }

    [XmlRoot(ElementName="Value")]
    public class SchoolSettingsCustomValue
    {

        public SchoolSettingsCustomValue() : this(EncryptionType.None) { }

        /// <summary>
        /// DES key and IV built from fixed 8-byte ASCII strings; field initializers run before the
        /// constructor body, so the SetRealValue call below can already use them.
        /// </summary>
        private byte[] encKey = System.Text.Encoding.ASCII.GetBytes("PLACEHLD");
        private byte[] encVec = System.Text.Encoding.ASCII.GetBytes("IVPLCHLD");

        public SchoolSettingsCustomValue(EncryptionType encryptionType)
        {
            Encryption = encryptionType;
            SetRealValue(string.Empty);
        }

        /// <summary>
        /// Written as an attribute beside the text, giving an element of the form Value with an
        /// encryption attribute and the stored text as its content.
        /// </summary>
        [XmlAttribute(AttributeName = "encryption")]
        public EncryptionType Encryption { get; set; }

        [XmlText]
        public string Value { get; set; }

        /// <summary>
        /// Raw access with no encryption step; CreateRequiredSettings pairs these with the
        /// real-value methods to move a value between plain and encrypted storage.
        /// </summary>
        public string GetStoredValue()
        {
            return Value;
        }

        public void SetStoredValue(string value)
        {
            Value = value;
        }

        public string GetRealValue()
        {
            // For DES the stored text is base64-decoded, decrypted through a CryptoStream and read
            // back as text; any other Encryption returns Value as stored, and text that is not
            // valid base64 makes Convert throw FormatException.
            switch (Encryption)
            {
                case EncryptionType.DES:
                    System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
                    MemoryStream stream = new MemoryStream(Convert.FromBase64String(this.Value));
                    System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(stream, des.CreateDecryptor(encKey, encVec), System.Security.Cryptography.CryptoStreamMode.Read);
                    StreamReader reader = new StreamReader(cryptoStream);
                    return reader.ReadToEnd();
            }
            return Value;
        }

        public void SetRealValue(string value)
        {
            switch (Encryption)
            {
                case EncryptionType.DES:
                    System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
                    MemoryStream stream = new MemoryStream();
                    // The StreamWriter encodes the text as UTF-8; the first Flush pushes its bytes
                    // into the CryptoStream and FlushFinalBlock then adds padding to complete the
                    // last block.
                    System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(stream, des.CreateEncryptor(encKey, encVec), System.Security.Cryptography.CryptoStreamMode.Write);
                    StreamWriter writer = new StreamWriter(cryptoStream);
                    writer.Write(value);
                    writer.Flush();
                    cryptoStream.FlushFinalBlock();
                    writer.Flush();
                    // GetBuffer can be longer than the data, so only stream.Length bytes are
                    // encoded; with 8-byte DES blocks and the default PKCS7 padding, "hello" (5
                    // bytes) becomes 8 bytes and 12 base64 characters, and an empty string still
                    // becomes one 8-byte block.
                    Value = Convert.ToBase64String(stream.GetBuffer(), 0, (int)stream.Length);
                    break;
                default:
                    // Every non-DES type stores the text unchanged.
                    this.Value = value;
                    break;
            }
        }

    }

    [XmlRoot(ElementName = "Extract")]
    public class SchoolSettingsExtract
    {

        /// <summary>
        /// As with SchoolSettings, every nested section is constructed so a file missing one still
        /// yields non-null objects; the plain bool flags such as Addresses and Rooms stay false
        /// unless set.
        /// </summary>
        public SchoolSettingsExtract()
        {
            Admin = new SchoolSettingsExtractAdmin();
            Users = new SchoolSettingsExtractUsers();
            Groups = new SchoolSettingsExtractGroups();
            GroupMembers = new SchoolSettingsExtractGroupMembers();
            Timetables = new SchoolSettingsExtractTimetables();
            Gradesets = new SchoolSettingsExtractGradesets();
            Subjects = new SchoolSettingsExtractSubjects();
            Behaviour = new SchoolSettingsExtractBehaviour();
            Attendance = new SchoolSettingsExtractAttendance();
            Assessment = new SchoolSettingsExtractAssessment();
        }

        [XmlElement(ElementName = "Admin")]
        public SchoolSettingsExtractAdmin Admin { get; set; }
        [XmlElement(ElementName = "Users")]
        public SchoolSettingsExtractUsers Users { get; set; }
        [XmlElement(ElementName = "Addresses")]
        public bool Addresses { get; set; }
        [XmlElement(ElementName = "Groups")]
        public SchoolSettingsExtractGroups Groups { get; set; }
        [XmlElement(ElementName = "GroupMembers")]
        public SchoolSettingsExtractGroupMembers GroupMembers { get; set; }
        [XmlElement(ElementName = "Timetables")]
        public SchoolSettingsExtractTimetables Timetables { get; set; }
        [XmlElement(ElementName = "Rooms")]
        public bool Rooms { get; set; }
        [XmlElement(ElementName = "Gradesets")]
        public SchoolSettingsExtractGradesets Gradesets { get; set; }
        [XmlElement(ElementName = "Subjects")]
        public SchoolSettingsExtractSubjects Subjects { get; set; }
        [XmlElement(ElementName = "Behaviour")]
        public SchoolSettingsExtractBehaviour Behaviour { get; set; }
        [XmlElement(ElementName = "Attendance")]
        public SchoolSettingsExtractAttendance Attendance { get; set; }
        [XmlElement(ElementName = "Assessment")]
        public SchoolSettingsExtractAssessment Assessment { get; set; }
        [XmlElement(ElementName = "ExamTimetables")]
        public bool ExamTimetables { get; set; }
        [XmlElement(ElementName = "Documents")]
        public bool Documents { get; set; }

    }

    [XmlRoot(ElementName = "Attendance")]
    public class SchoolSettingsExtractAttendance
    {

        public SchoolSettingsExtractAttendance()
        {
        }

        [XmlElement(ElementName = "RegistrationCodes")]
        public bool RegistrationCodes { get; set; }
        [XmlElement(ElementName = "LessonCodes")]
        public bool LessonCodes { get; set; }
        [XmlElement(ElementName = "Registration")]
        public bool Registration { get; set; }
        [XmlElement(ElementName = "Summary")]
        public bool Summary { get; set; }
        [XmlElement(ElementName = "Lessons")]
        public bool Lessons { get; set; }

    }

    [XmlRoot(ElementName = "Behaviour")]
    public class SchoolSettingsExtractBehaviour
    {

        public SchoolSettingsExtractBehaviour()
        {

        }

        /// <summary>
        /// Derived and not serialized: it reads true only when all three flags are set, e.g.
        /// Negative and Positive true with Detentions false reads false, and assigning it sets all
        /// three to the same value.
        /// </summary>
        [XmlIgnore]
        public bool Extract { get { return Negative && Positive && Detentions; } set { Negative = value; Positive = value; Detentions = value; } }
        [XmlElement(ElementName = "Negative")]
        public bool Negative { get; set; }
        [XmlElement(ElementName = "Positive")]
        public bool Positive { get; set; }
        [XmlElement(ElementName = "Detentions")]
        public bool Detentions { get; set; }

    }

    [XmlRoot(ElementName = "Groups")]
    public class SchoolSettingsExtractGroups
    {
        [XmlElement(ElementName = "Teaching")]
        public bool Teaching { get; set; }
        [XmlElement(ElementName = "House")]
        public bool House { get; set; }
        [XmlElement(ElementName = "Other")]
        public bool Other { get; set; }
        [XmlElement(ElementName = "Registration")]
        public bool Registration { get; set; }
        [XmlElement(ElementName = "Year")]
        public bool Year { get; set; }
    }

    [XmlRoot(ElementName = "Subjects")]
    public class SchoolSettingsExtractSubjects
    {
        [XmlElement(ElementName = "Active")]
        public bool Active { get; set; }
        [XmlElement(ElementName = "Full")]
        public bool Full { get; set; }
    }

    [XmlRoot(ElementName = "Users")]
    public class SchoolSettingsExtractUsers
    {
        /// <summary>
        /// Students and Staff are created up front; the parent flags are plain bools that stay
        /// false unless set.
        /// </summary>
        public SchoolSettingsExtractUsers()
        {
            Students = new SchoolSettingsExtractUsersStudents();
            Staff = new SchoolSettingsExtractUsersStaff();
        }

        [XmlElement(ElementName = "Students")]
        public SchoolSettingsExtractUsersStudents Students { get; set; }
        [XmlElement(ElementName = "Staff")]
        public SchoolSettingsExtractUsersStaff Staff { get; set; }
        [XmlElement(ElementName = "Parents")]
        public bool Parents { get; set; }
        [XmlElement(ElementName = "PreAdminParents")]
        public bool PreAdminParents { get; set; }
        [XmlElement(ElementName = "DualRegParents")]
        public bool DualRegParents { get; set; }
        [XmlElement(ElementName = "GuestParents")]
        public bool GuestParents { get; set; }
        [XmlElement(ElementName = "ParentRelationships")]
        public bool ParentRelationships { get; set; }
        [XmlElement(ElementName = "PreAdminParentRelationships")]
        public bool PreAdminParentRelationships { get; set; }
        [XmlElement(ElementName = "DualRegParentRelationships")]
        public bool DualRegParentRelationships { get; set; }
        [XmlElement(ElementName = "GuestParentRelationships")]
        public bool GuestParentRelationships { get; set; }

    }

    [XmlRoot(ElementName = "Staff")]
    public class SchoolSettingsExtractUsersStaff
    {
        [XmlElement(ElementName = "Teaching")]
        public bool Teaching { get; set; }
        [XmlElement(ElementName = "PreAdminTeaching")]
        public bool PreAdminTeaching { get; set; }
        [XmlElement(ElementName = "NonTeaching")]
        public bool NonTeaching { get; set; }
        [XmlElement(ElementName = "PreAdminNonTeaching")]
        public bool PreAdminNonTeaching { get; set; }
        [XmlElement(ElementName = "SupplyTeachers")]
        public bool SupplyTeachers { get; set; }
        [XmlElement(ElementName = "Photos")]
        public bool Photos { get; set; }
    }

    [XmlRoot(ElementName = "Students")]
    public class SchoolSettingsExtractUsersStudents
    {
        [XmlElement(ElementName = "Active")]
        public bool Active { get; set; }
        [XmlElement(ElementName = "Pre")]
        public bool Pre { get; set; }
        [XmlElement(ElementName = "Leavers")]
        public bool Leavers { get; set; }
        [XmlElement(ElementName = "DualReg")]
        public bool DualReg { get; set; }
        [XmlElement(ElementName = "Guest")]
        public bool Guest { get; set; }
        [XmlElement(ElementName = "Photos")]
        public bool Photos { get; set; }
    }

    /// <summary>
    /// Converts a school instance into a string that can be used to identify it. Used for the UI.
    /// </summary>
    [System.Windows.Data.ValueConversion(typeof(School), typeof(string))]
    public class SchoolStringConverter : System.Windows.Data.IValueConverter
    {

        /// <summary>
        /// Casts straight to School, so a value of another type throws InvalidCastException; e.g. a
        /// school named North with description Main gives its guid followed by "[North] (Main)".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            School school = (School)value;
            return string.Format("{0} [{1}] ({2})", school.Guid, school.Name, school.Description);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns null, so a binding through this converter carries data only from school to
            // text.
            return null;
        }
    }

    /// <summary>
    /// Container for any configurable information about the school. Eg. Name.
    /// </summary>
    [XmlRoot(ElementName = "Info")]
    public class SchoolInfo
    {

        /// <summary>
        /// Even the parameterless form used by XmlSerializer generates a new Guid; a Guid element
        /// in the file then replaces it, while a file without one yields a different random guid on
        /// every load.
        /// </summary>
        public SchoolInfo() : this(string.Empty, string.Empty) { }

        public SchoolInfo(string name, string description)
        {
            Name = name;
            Description = description;
            Guid = System.Guid.NewGuid();
        }

        [XmlElement(ElementName = "Guid")]
        public Guid Guid { get; set; }
        [XmlElement(ElementName = "Name")]
        public string Name { get; set; }
        [XmlElement(ElementName = "Description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// Shared access to the application-wide settings file and to the schools gateway.
    /// </summary>
    public class SettingsGateway
    {
        private static SettingsGateway instance;
        private string filePath;
        private Controller controller;

        private SettingsGateway(Controller controller)
        {
            this.controller = controller;
            // Plain concatenation, so InstallationPath must end with a separator, e.g. "/opt/app/"
            // gives "/opt/app/settings.xml"; the controller's logs gateway must already work here,
            // because the constructor logs through it.
            this.filePath = controller.InstallationPath() + "settings.xml";
            this.controller.Logs().LogDebug(null, "Using '" + this.filePath + "' for settings gateway path");
        }

        /// <summary>
        /// Provides a single instance for this gateway.
        /// </summary>
        public static SettingsGateway Instance(Controller controller)
        {
            // As with the other gateways, only the first controller passed is kept.
            if (SettingsGateway.instance == null)
            {
                SettingsGateway.instance = new SettingsGateway(controller);
            }
            return SettingsGateway.instance;
        }

        public SchoolsGateway Schools()
        {
            this.controller.Logs().LogDebug(null, "Getting schools gateway instance.");
            return SchoolsGateway.Instance(this.controller);
        }

        public ApplicationSettings Read()
        {
            ApplicationSettings appSettings;
            // A missing file is filled with defaults and written at once, so the first Read on a
            // fresh install creates settings.xml.
            if (!File.Exists(this.filePath))
            {
                appSettings = FrogExtractorLibrary.ApplicationSettings.CreateNew();
                this.Save(appSettings);
            }
            else
            {
                // Each call deserializes a new object from disk and nothing is cached, so changes
                // to a returned instance persist only after Save.
                using (StreamReader sr = new StreamReader(this.filePath))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ApplicationSettings));
                    appSettings = (ApplicationSettings)serializer.Deserialize(sr);
                }
            }
            return appSettings;
        }

        public void Save(ApplicationSettings appSettings)
        {
            // StreamWriter on a path truncates any existing file, so the whole file is replaced by
            // the serialized settings.
            using (StreamWriter sw = new StreamWriter(this.filePath))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(ApplicationSettings));
                serializer.Serialize(sw, appSettings);
            }
        }

    }
}
