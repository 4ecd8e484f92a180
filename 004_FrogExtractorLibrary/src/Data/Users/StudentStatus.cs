/*
 * Student status values; Active is first and so is the default.
 */
namespace FrogExtractorLibrary.Data.Users
{
    public enum StudentStatus
    {
        Active,
        Guest,
        DualReg,
        Leaver,
        Pre
    }
}
