/*
 * Declares CodesMapper in Mappers.Attendance with no members at all.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Attendance
{
    public class CodesMapper
    {
    }
}
