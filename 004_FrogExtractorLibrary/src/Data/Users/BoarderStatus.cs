/*
 * Boarder status values; Unknown is first and so is the default.
 */
namespace FrogExtractorLibrary.Data.Users
{
    public enum BoarderStatus
    {
        Unknown,
        NotBoarder,
        Boarder
    }
}
