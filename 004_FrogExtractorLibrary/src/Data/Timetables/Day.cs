namespace FrogExtractorLibrary.Data.Timetables
{
    /// <summary>
    /// A day of the timetable cycle.
    /// </summary>
    public class Day
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public int Order { get; set; }
    }
}
