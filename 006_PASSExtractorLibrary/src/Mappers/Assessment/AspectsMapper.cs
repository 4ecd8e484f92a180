/*
 * Declares AspectsMapper in Mappers.Assessment with no members at all.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Assessment
{
    public class AspectsMapper
    {
    }
}
