/*
 * Look-back periods from one week up to the current academic year.
 */
namespace FrogExtractorLibrary.Extractors
{
    public enum ExtractDateLast
    {
        Week1,
        Weeks2,
        Month1,
        Months3,
        Months6,
        CurrentAcademicYear
    }
}
