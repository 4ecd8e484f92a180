/*
 * Holds group settings serialized to XML as a Groups element with a single IncludeRegPrefix flag.
 */
using System.Xml.Serialization;

namespace FrogExtractorLibrary.Settings
{
    /// <summary>
    /// Groups properties
    /// </summary>
    [XmlRootAttribute("Groups")]
    public class SchoolSettingsGroups
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public SchoolSettingsGroups()
        {
            // Set before deserialization fills properties, so XML lacking this element leaves the
            // flag true.
            IncludeRegPrefix = true;
        }

        [XmlElement("IncludeRegPrefix")]
        public bool IncludeRegPrefix
        { get; set; }
    }
}
