/*
 * Release stages from Release through InDevelopment; Release is the default.
 */
namespace FrogExtractorLibrary
{
    public enum ReleaseStatus
    {
        Release,
        ReleaseCandidate,
        Beta,
        Alpha,
        PreAlphaTest,
        InDevelopment
    } // ReleaseStatus
}  // namespace
