namespace FrogExtractorLibrary.Data.Assessment
{
    /// <summary>
    /// An assessment aspect: one thing a result is recorded against.
    /// </summary>
    public class Aspect
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string GradesetId { get; set; }
        public string SubjectId { get; set; }
    }
}
