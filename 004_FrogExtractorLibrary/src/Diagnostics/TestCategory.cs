/*
 * Test groupings, Extract or Check; Extract is the default.
 */
namespace FrogExtractorLibrary.Diagnostics
{
    public enum TestCategory
    {
        Extract,
        Check
    }
}
