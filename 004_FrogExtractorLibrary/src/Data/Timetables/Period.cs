namespace FrogExtractorLibrary.Data.Timetables
{
    /// <summary>
    /// A period of a timetable day.
    /// </summary>
    public class Period
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string DayId { get; set; }
        public string ModelId { get; set; }
        public int Order { get; set; }
        public int Number { get; set; }
    }
}
