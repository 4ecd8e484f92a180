namespace FrogExtractorLibrary.Data.Assessment
{
    /// <summary>
    /// Value kind held by an assessment aspect.
    /// </summary>
    public enum AspecType
    {
        Age,
        Grade,
        Comment,
        MarkInteger,
        MarkDouble,
        Unknown
    }
}
