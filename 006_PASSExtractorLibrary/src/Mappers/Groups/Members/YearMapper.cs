/*
 * Declares YearMapper in Mappers.Groups.Members, apart from Mappers.Groups.YearMapper.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Groups.Members
{
    public class YearMapper
    {
    }
}
