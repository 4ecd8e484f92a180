/*
 * Declares StaffMapper in Mappers.Users; the class has no members.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Users
{
    public class StaffMapper
    {
    }
}
