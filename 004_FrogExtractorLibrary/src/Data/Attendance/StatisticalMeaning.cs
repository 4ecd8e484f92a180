/*
 * Statistical categories for attendance; NONE is first and so is the default value.
 */
namespace FrogExtractorLibrary.Data.Attendance
{
    public enum StatisticalMeaning
    {
        NONE,
        ApprovedEducationalAbsence,
        AttendanceNotRequired,
        AuthorisedAbsence,
        NoMarkRecorded,
        Present,
        UnauthorisedAbsence
    }
}
