/*
 * Declares RegistrationMapper in Mappers.Groups.Members, with no members, apart from Groups'.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Groups.Members
{
    public class RegistrationMapper
    {
    }
}
