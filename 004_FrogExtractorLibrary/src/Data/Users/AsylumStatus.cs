/*
 * Asylum status values; NotExtracted is first and so is the default.
 */
namespace FrogExtractorLibrary.Data.Users
{
    public enum AsylumStatus
    {
        NotExtracted,
        Unknown,
        AsylumSeeker,
        NotAsylumSeeker
    }
}
