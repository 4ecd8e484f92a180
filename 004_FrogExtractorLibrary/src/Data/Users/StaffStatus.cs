/*
 * Staff record status, Active or PreAdmin; Active is the default.
 */
namespace FrogExtractorLibrary.Data.Users
{
    public enum StaffStatus
    {
        Active,
        PreAdmin
    }
}
