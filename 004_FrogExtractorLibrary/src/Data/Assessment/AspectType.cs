namespace FrogExtractorLibrary.Data.Assessment
{
    /// <summary>
    /// Value kind held by an assessment aspect.
    /// </summary>
    public enum AspectType
    {
        Age,
        Grade,
        Comment,
        MarkInteger,
        MarkDouble,
        Unknown
    }
}
