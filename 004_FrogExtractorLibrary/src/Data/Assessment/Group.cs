namespace FrogExtractorLibrary.Data.Assessment
{
    /// <summary>
    /// A group of assessment aspects.
    /// </summary>
    public class Group
    {
        public string Id { get; set; }
    }
}
