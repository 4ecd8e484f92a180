/*
 * Registration status values; Single is first and so is the default.
 */
namespace FrogExtractorLibrary.Data.Users
{
    public enum RegStatus
    {
        Single,
        Dual,
        Guest,
        Unknown
    }
}
