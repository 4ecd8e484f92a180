/*
 * Declares DocumentsMapper directly in Mappers; it has no members.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers
{
    public class DocumentsMapper
    {
    }
}
