/*
 * Test outcomes; Fail is first, so an unset result reads as Fail.
 */
namespace FrogExtractorLibrary.Diagnostics
{
    public enum TestResult
    {
        Fail,
        Pass,
        NA,
        Untested,
        Testing
    }
}
