/*
 * Declares RoomsMapper directly in Mappers; RoomsGateway maps rows without it.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers
{
    public class RoomsMapper
    {
    }
}
