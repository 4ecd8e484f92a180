/*
 * Delegate type for a parameterless call that yields a TestResultObject.
 */
namespace FrogExtractorLibrary.Diagnostics
{
    public delegate TestResultObject TestDelegate();
}
