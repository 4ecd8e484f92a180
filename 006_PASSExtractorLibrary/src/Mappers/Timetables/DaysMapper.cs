/*
 * Declares DaysMapper in Mappers.Timetables with no members at all.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Timetables
{
    public class DaysMapper
    {
    }
}
