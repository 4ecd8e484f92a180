namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// A room lessons take place in.
    /// </summary>
    public class Room
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
