/*
 * Declares ParentsMapper in Mappers.Users.Relationships, apart from Mappers.Users.ParentsMapper.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Users.Relationships
{
    public class ParentsMapper
    {
    }
}
