namespace FrogExtractorLibrary.Diagnostics.Tests
{
    /// <summary>
    /// This type holds no state or members yet.
    /// </summary>
    public class Report
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public Report()
        {
        }
    }
}
