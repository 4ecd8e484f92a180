/*
 * Declares RegistrationsMapper in Mappers.Attendance; the class has no members.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Attendance
{
    public class RegistrationsMapper
    {
    }
}
