namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// A subject taught at the school.
    /// </summary>
    public class Subject
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
