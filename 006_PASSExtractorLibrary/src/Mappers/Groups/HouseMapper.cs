/*
 * Declares HouseMapper in Mappers.Groups, apart from the Members one.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Groups
{
    public class HouseMapper
    {
    }
}
