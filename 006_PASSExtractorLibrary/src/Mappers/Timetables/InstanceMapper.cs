/*
 * Declares InstanceMapper in Mappers.Timetables; the class has no members.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Timetables
{
    public class InstanceMapper
    {
    }
}
