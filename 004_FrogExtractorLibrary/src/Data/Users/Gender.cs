/*
 * Gender values; Unknown is first and so is the default.
 */
namespace FrogExtractorLibrary.Data.Users
{
    public enum Gender
    {
        Unknown,
        Male,
        Female
    }
}
