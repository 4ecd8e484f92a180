namespace FrogExtractorLibrary
{
    /// <summary>
    /// Enum of possible time span extract types
    /// </summary>
    public enum TimeSpanExtractType
    {
        /// <summary>
        /// Keys for the per-data date ranges that Tool builds from -AR, -AL, -BE and -AS.
        /// </summary>
        AttendanceRegistration,
        AttendanceLesson,
        Behaviour,
        Assessment
    }
}
