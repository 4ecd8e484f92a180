/*
 * Holds the program's settings as an object that XmlSerializer maps to a Settings root element,
 * with the schools written as a Schools list of School items. CreateNew returns an instance filled
 * with the private constructor's defaults. The back-date span is stored in XML as a whole number
 * of days through BackDateTimeSpanDays, and BackDateTimeSpan exposes it as a TimeSpan. AddSchool
 * grows the schools array one entry at a time and makes the first entry the default.
 */
using FrogExtractorLibrary.Logs;
using System;
using System.Xml.Serialization;

namespace FrogExtractorLibrary
{
    /// <summary>
    /// Frog Extractor Library Application Settings
    /// </summary>
    [XmlRootAttribute(ElementName = "Settings")]
    public class ApplicationSettings
    {
        private Guid[] schools;

        private ApplicationSettings()
        {
            // Starts with an empty array, not null, so AddSchool can read its Length on first use.
            Schools = new Guid[] { };
            // Defaults are a 1000000-byte log size limit, 5 log files and a 14-day back-date span.
            LogFileBytesLimit = 1000000;
            LogFileCount = 5;
            BackDateTimeSpan = new TimeSpan(14, 0, 0, 0);
        }

        [XmlElement(ElementName = "LogFileBytesLimit")]
        public long LogFileBytesLimit
        {
            get;
            set;
        }

        [XmlElement(ElementName = "LogFileCount")]
        public uint LogFileCount
        {
            get;
            set;
        }

        [XmlElement(ElementName = "DefaultSchool")]
        public Guid? DefaultSchool
        {
            get;
            set;
        }

        [XmlArray(ElementName = "Schools")]
        [XmlArrayItem(ElementName = "School")]
        public Guid[] Schools
        {
            get { return schools; }
            set { schools = value; }
        }

        [XmlIgnore]
        public TimeSpan BackDateTimeSpan
        {
            // Only whole days are kept. Setting 36 hours stores 1 and reads back as a 1-day span,
            // because value.Days drops the remaining 12 hours.
            get { return new TimeSpan(BackDateTimeSpanDays, 0, 0, 0); }
            set { BackDateTimeSpanDays = value.Days; }
        }
        [XmlElement(ElementName = "BackDateTimeSpan")]
        public int BackDateTimeSpanDays
        {
            get;
            set;
        }

        [XmlElement(ElementName = "ConsoleLogLevel")]
        public LogType ConsoleLogLevel
        {
            get;
            set;
        }

        /// <summary>
        /// CreateNew - Creates new default settings
        /// </summary>
        /// <returns>ApplicationSettings object</returns>
        public static ApplicationSettings CreateNew()
        {
            return new ApplicationSettings();
        }

        /// <summary>
        /// AddSchool - Adds a school to the array of configured schools.
        /// 
        /// The first school added becomes the default school.
        /// </summary>
        /// <param name="guid">School identifier</param>
        public void AddSchool(Guid guid)
        {
            // Array.Resize copies the array into a new one that is one longer and replaces the
            // field, and the new Guid goes in the last slot. Adding the same Guid twice stores it
            // twice.
            Array.Resize(ref this.schools, this.schools.Length + 1);
            this.schools[this.schools.Length - 1] = guid;
            // Length is 1 only right after the first add to an empty array, so later schools leave
            // DefaultSchool unchanged.
            if (this.schools.Length == 1)
                this.DefaultSchool = guid;
        }
    }
}
