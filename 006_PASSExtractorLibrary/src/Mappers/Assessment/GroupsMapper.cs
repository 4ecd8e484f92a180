/*
 * Declares GroupsMapper in Mappers.Assessment; the class has no members.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Assessment
{
    public class GroupsMapper
    {
    }
}
