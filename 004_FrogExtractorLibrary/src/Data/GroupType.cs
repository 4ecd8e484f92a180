/*
 * Group kinds: house, other, registration, teaching and year.
 */
namespace FrogExtractorLibrary.Data
{
    public enum GroupType
    {
        House,
        Other,
        Registration,
        Teaching,
        Year
    }
}
