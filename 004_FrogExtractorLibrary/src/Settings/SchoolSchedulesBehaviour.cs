/*
 * Holds behaviour-schedule settings under a Behaviour element: an Extract attribute plus DateType,
 * LastDate, SpecificFrom and SpecificTo elements. Each property reads and writes its own backing
 * field with no checks, so nothing ties the date type to the dates. When the XML leaves them out,
 * the strings stay empty and the dates stay at DateTime.MinValue.
 */
using FrogExtractorLibrary.Data.Assessment;
using System;
using System.Xml.Serialization;

namespace FrogExtractorLibrary.Settings
{
    /// <summary>
    /// SchoolSchedulesBehaviour
    /// </summary>
    [XmlRootAttribute(ElementName = "Behaviour")] 
    public class SchoolSchedulesBehaviour
    {
        public SchoolSchedulesBehaviour()
        {
        }

        private bool extract = false;
        /// <summary>
        /// The strings start empty rather than null, so readers need no null check unless a caller
        /// assigns null.
        /// </summary>
        private string date_type = String.Empty;
        private string last_date = String.Empty;
        /// <summary>
        /// Both range ends start at DateTime.MinValue, and because they are non-nullable they are
        /// always written out as elements.
        /// </summary>
        private DateTime specific_from = DateTime.MinValue;
        private DateTime specific_to = DateTime.MinValue;

        [XmlAttribute(AttributeName = "Extract")]
        public bool Extract
        {
            get { return extract;} 
            set { extract = value;}
        }

        /// <summary>
        /// DateType
        /// </summary>
        [XmlElement(ElementName = "DateType")]
        public string DateType
        {
            get { return date_type; }
            set { date_type = value; }
        }

        /// <summary>
        /// LastDate
        /// </summary>
        [XmlElement(ElementName = "LastDate")]
        public string LastDate
        {
            get { return last_date; }
            set { last_date = value; }
        }

        /// <summary>
        /// SpecificFrom
        /// </summary>
        [XmlElement(ElementName = "SpecificFrom")]
        public DateTime SpecificFrom
        {
            get { return specific_from; }
            set { specific_from = value; }
        }

        /// <summary>
        /// SpecificTo
        /// </summary>
        [XmlElement(ElementName = "SpecificTo")]
        public DateTime SpecificTo
        {
            get { return specific_to; }
            set { specific_to = value; }
        }
    }
}
