/*
 * Declares DetentionsMapper in Mappers.Behaviour with no members at all.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Behaviour
{
    public class DetentionsMapper
    {
    }
}
