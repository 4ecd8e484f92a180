namespace FrogExtractorLibrary.Data.Documents
{
    /// <summary>
    /// A category documents are filed under.
    /// </summary>
    public class Category
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
