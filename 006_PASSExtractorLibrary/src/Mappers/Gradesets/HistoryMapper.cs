/*
 * Declares HistoryMapper in Mappers.Gradesets; the class has no members.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Gradesets
{
    public class HistoryMapper
    {
    }
}
