/*
 * Declares LessonsMapper in Mappers.Attendance, apart from the Timetables one.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Attendance
{
    public class LessonsMapper
    {
    }
}
