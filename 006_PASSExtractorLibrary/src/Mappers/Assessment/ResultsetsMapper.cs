/*
 * Declares ResultsetsMapper in Mappers.Assessment; it holds no members.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Assessment
{
    public class ResultsetsMapper
    {
    }
}
