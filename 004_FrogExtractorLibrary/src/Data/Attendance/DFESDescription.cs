/*
 * Attendance mark descriptions, from no mark recorded and holidays through illness, lateness,
 * closures and presence, with Unkown and Manual last.
 */
namespace FrogExtractorLibrary.Data.Attendance
{
    public enum DFESDescription
    {
        AllShouldAttendNoMarkRecorded,
        AnnualFamilyHolidayAgreed,
        ApprovedSportingActivity,
        DoNotUse,
        DualRegistration,
        EducatedOffSite,
        EducationalVisit,
        EnforcedClosure,
        Excluded,
        ExtendedFamilyHolidayAgreed,
        FamilyHolidayAgreed,
        FamilyHolidayNotAgreed,
        Illness,
        Interview,
        LateAfterReg,
        LateBeforeReg,
        MedicalDentalAppointments,
        NonCompulsorySchoolAgeAbsence,
        NoReasonYetPovidedForAbsence,
        OtherAuthorisedCircumstances,
        Present,
        PresentAM,
        PresentPM,
        PupilNotOnRoll,
        ReligiousObservance,
        SchoolClosedToPupils,
        SchoolClosedToPupilsAndStaff,
        StudyLeave,
        TravellerAbsence,
        UnauthorisedCircumstances,
        WorkExperience,
        /// <summary>
        /// Values count up from 0 in declaration order, so inserting or reordering members changes
        /// the number behind every later member.
        /// </summary>
        Unkown,
        Manual
    }
}
