using System.Xml.Serialization;
using System.IO;

namespace FrogExtractorLibrary
{
    /// <summary>
    /// XmlSerializer - Serializes and Deserializes objects into XML
    /// </summary>
    public class XmlSerializer<T>
        where T : new()
    {
        private System.Xml.Serialization.XmlSerializer serializer;

        public XmlSerializer()
        {
            // Building a serializer is costly, so reuse one instance of this class rather than
            // creating it per call.
            serializer = new System.Xml.Serialization.XmlSerializer(typeof(T));
        }

        /// <summary>
        /// Serialize object to Xml
        /// </summary>
        public void Serialize(Stream stream, T obj)
        {
            serializer.Serialize(stream, obj);
        }

        /// <summary>
        /// Deserialize Xml to object
        /// </summary>
        public T Deserialize(Stream stream)
        {
            return (T)serializer.Deserialize(stream);
        }
    }
}
