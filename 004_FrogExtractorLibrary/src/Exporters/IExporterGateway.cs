using System;
using FrogExtractorLibrary.Settings;
using FrogExtractorLibrary.Data.Users;

namespace FrogExtractorLibrary.Exporters
{
    /// <summary>
    /// Interface for all exporter classes
    /// </summary>
    public interface IExporterGateway
    {
        #region Methods (6) 

        // Public Methods (6) 

        /// <summary>
        /// Export as multiple Xml files as opposed to a single file
        /// </summary>
        /// <returns></returns>
        bool ExportAsMultipleFiles();

        /// <summary>
        /// Called at the start of a new extract/export sequence
        /// </summary>
        /// <param name="school"></param>
        /// <param name="schedule"></param>
        /// <returns>extract file name</returns>
        string PreNewExtract(School school, SchoolSchedule schedule);

        /// <summary>
        /// Called at the end of a new extract/export sequence
        /// </summary>
        /// <param name="school"></param>
        /// <param name="exception"></param>
        /// <returns>info</returns>
        string PostNewExtract(School school, Exception exception);
        /// <summary>
        /// Overload that reports the outcome as a flag and a message instead of an exception.
        /// </summary>
        string PostNewExtract(School school, bool success, string message);

        /// <summary>
        /// Export an Xml document
        /// </summary>
        /// <param name="school"></param>
        /// <param name="filePath"></param>
        /// <param name="throwNo"></param>
        /// <returns>info</returns>
        string ExportXmlDocument(School school, string filePath, int throwNo);

        /// <summary>
        /// Export a photo for a given user.
        /// 
        /// Must use Photo.ImageBase64String to get the base-64 string to export
        /// </summary>
        /// <param name="school"></param>
        /// <param name="photo"></param>
        /// <returns>info</returns>
        string ExportPhoto(School school, Photo photo);

        /// <summary>
        /// Export a document
        /// </summary>
        /// <param name="school"></param>
        /// <param name="document">document to export</param>
        /// <returns>info</returns>
        string ExportDocument(School school, FrogExtractorLibrary.Data.Document document);

        #endregion Methods 
    }
}
