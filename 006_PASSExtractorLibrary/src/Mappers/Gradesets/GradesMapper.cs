/*
 * Declares GradesMapper in Mappers.Gradesets with no members at all.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Gradesets
{
    public class GradesMapper
    {
    }
}
