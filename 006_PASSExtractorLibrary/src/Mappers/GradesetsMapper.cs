/*
 * Declares GradesetsMapper directly in Mappers, a class with no members.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers
{
    public class GradesetsMapper
    {
    }
}
