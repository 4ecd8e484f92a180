/*
 * Declares ResultsMapper in Mappers.Assessment, a class with no members.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Assessment
{
    public class ResultsMapper
    {
    }
}
