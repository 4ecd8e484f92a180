/*
 * Declares LessonsMapper in Mappers.Timetables, apart from the Attendance one.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Timetables
{
    public class LessonsMapper
    {
    }
}
