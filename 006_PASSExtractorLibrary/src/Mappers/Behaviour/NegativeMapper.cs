/*
 * Declares NegativeMapper in Mappers.Behaviour; the class has no members.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Behaviour
{
    public class NegativeMapper
    {
    }
}
