/*
 * Declares ParentsMapper in Mappers.Users, apart from the Relationships one.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Users
{
    public class ParentsMapper
    {
    }
}
