/*
 * Holds a single Extract flag, serialized as an Extract attribute on a Basic element.
 */
using FrogExtractorLibrary.Data.Assessment;
using System.Xml.Serialization;

namespace FrogExtractorLibrary.Settings
{
    /// <summary>
    /// SchoolSchedulesBasic
    /// </summary>
    [XmlRootAttribute(ElementName = "Basic")] 
    public class SchoolSchedulesBasic
    {
        public SchoolSchedulesBasic()
        {
        }

        /// <summary>
        /// Because it defaults to false, a Basic element without the attribute reads as not
        /// extracted.
        /// </summary>
        private bool extract = false;

        [XmlAttribute(AttributeName = "Extract")]
        public bool Extract
        {
            get { return extract;} 
            set { extract = value;}
        }
    }
}
