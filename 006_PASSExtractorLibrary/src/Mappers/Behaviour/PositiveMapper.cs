/*
 * Declares PositiveMapper in Mappers.Behaviour, a class with no members.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Behaviour
{
    public class PositiveMapper
    {
    }
}
