/*
 * Declares TeachingMapper in Mappers.Groups.Members, apart from Mappers.Groups.TeachingMapper.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Groups.Members
{
    public class TeachingMapper
    {
    }
}
