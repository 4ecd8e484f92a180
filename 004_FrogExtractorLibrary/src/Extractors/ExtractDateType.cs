/*
 * Date choice, a Last period or Specific dates; Last is the default.
 */
namespace FrogExtractorLibrary.Extractors
{
    public enum ExtractDateType
    {
        Last,
        Specific
    }
}
