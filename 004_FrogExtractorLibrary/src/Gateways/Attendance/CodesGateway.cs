/*
 * Abstract base for attendance-code sources, plus shared helpers that translate single-character
 * marks. DFESMeaning turns a mark into a DFESDescription, DFESStatisticalMeaning folds that
 * description into a StatisticalMeaning category, and DefaultDFESDescription gives it a readable
 * label; for example 'L' becomes LateBeforeReg, then Present and "Late Before Reg". Registration
 * codes and lesson codes are gated separately: each Has method refuses IAmLearning and needs
 * school.HasPep() plus its own subclass check. Each Extract method keys the subclass's list by
 * mark or throws NotAvailableException. ParseStatisticalMeaning maps category names written as
 * text back to StatisticalMeaning.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Gateways.Attendance
{
  public abstract class CodesGateway
  {
    /// <summary>
    /// Returns the list instance itself, so a caller that changes it changes the list held by this
    /// gateway object.
    /// </summary>
    public List<char> AllDfesCodes {  get { return allDfesCodes; } }

    /// <summary>
    /// Each character here has its own case in DFESMeaning, so none of them resolves to Unkown. The
    /// list holds no lowercase letters, although DFESMeaning upper-cases its input and accepts
    /// them.
    /// </summary>
    private List<char> allDfesCodes = new List<char>() {    '/',
                                                            '\\',
                                                            '!',
                                                            '#',
                                                            '*',
                                                            '-',
                                                            '@',
                                                            'B',
                                                            'C',
                                                            'D',
                                                            'E',
                                                            'F',
                                                            'G',
                                                            'H',
                                                            'I',
                                                            'J',
                                                            'L',
                                                            'M',
                                                            'N',
                                                            'O',
                                                            'P',
                                                            'R',
                                                            'S',
                                                            'T',
                                                            'U',
                                                            'V',
                                                            'W',
                                                            'X',
                                                            'Y',
                                                            'Z' };

    #region Interface
    /// <summary>
    /// Refused on IAmLearning. Elsewhere the &amp;&amp; skips _HasRegistration() when HasPep() is
    /// false.
    /// </summary>
    public bool HasRegistration(Settings.School school)
    {
      if (school.EndPoint == FrogExtractorLibrary.EndPoint.IAmLearning)
        return false;
      else
        return school.HasPep() && this._HasRegistration();
    }
    /// <summary>
    /// Same gate as HasRegistration, but using the lesson-specific subclass check.
    /// </summary>
    public bool HasLesson(Settings.School school)
    {
      if (school.EndPoint == FrogExtractorLibrary.EndPoint.IAmLearning)
        return false;
      else
        return school.HasPep() && this._HasLesson();
    }
    /// <summary>
    /// Counts registration codes straight from the subclass without the HasRegistration gate, so
    /// this method never throws NotAvailableException itself.
    /// </summary>
    public int TestRegistration(Settings.School school)
    {
      return this._ExtractRegistration(school).Count();
    }
    /// <summary>
    /// The same ungated count, for lesson codes.
    /// </summary>
    public int TestLesson(Settings.School school)
    {
      return this._ExtractLesson(school).Count();
    }

    /// <summary>
    /// Returns the enum name split into words for each description the switch lists. Any value
    /// without a case leaves the result as String.Empty.
    /// </summary>
    public string DefaultDFESDescription(Data.Attendance.DFESDescription dfes_description)
    {
      string return_value = String.Empty;
      switch (dfes_description)
      {
        // This first block covers the no-mark, present and approved-educational descriptions, in
        // the same grouping DFESStatisticalMeaning uses.
        case Data.Attendance.DFESDescription.Unkown:
          return_value = "Unknown";
          break;
        case Data.Attendance.DFESDescription.AllShouldAttendNoMarkRecorded:
          return_value = "All Should Attend No Mark Recorded";
          break;
        case Data.Attendance.DFESDescription.PresentAM:
          return_value = "Present AM";
          break;
        case Data.Attendance.DFESDescription.PresentPM:
          return_value = "Present PM";
          break;
        case Data.Attendance.DFESDescription.Present:
          return_value = "Present";
          break;
        case Data.Attendance.DFESDescription.LateBeforeReg:
          return_value = "Late Before Reg";
          break;
        case Data.Attendance.DFESDescription.ApprovedSportingActivity:
          return_value = "Approved Sporting Activity";
          break;
        case Data.Attendance.DFESDescription.EducatedOffSite:
          return_value = "Educated Off Site";
          break;
        case Data.Attendance.DFESDescription.EducationalVisit:
          return_value = "Educational Visit";
          break;
        case Data.Attendance.DFESDescription.DualRegistration:
          return_value = "Dual Registration";
          break;
        case Data.Attendance.DFESDescription.Interview:
          return_value = "Interview";
          break;
        case Data.Attendance.DFESDescription.WorkExperience:
          return_value = "Work Experience";
          break;
      
        // All ten descriptions in this block fold to AuthorisedAbsence in DFESStatisticalMeaning.
        case Data.Attendance.DFESDescription.AnnualFamilyHolidayAgreed:
          return_value = "Annual Family Holiday Agreed";
          break;
        case Data.Attendance.DFESDescription.Excluded:
          return_value = "Excluded";
          break;
        case Data.Attendance.DFESDescription.ExtendedFamilyHolidayAgreed:
          return_value = "Extended Family Holiday Agreed";
          break;
        case Data.Attendance.DFESDescription.FamilyHolidayAgreed:
          return_value = "Family Holiday Agreed";
          break;
        case Data.Attendance.DFESDescription.Illness:
          return_value = "Illness";
          break;
        case Data.Attendance.DFESDescription.MedicalDentalAppointments:
          return_value = "Medical Dental Appointments";
          break;
        case Data.Attendance.DFESDescription.OtherAuthorisedCircumstances:
          return_value = "Other Authorised Circumstances";
          break;
        case Data.Attendance.DFESDescription.ReligiousObservance:
          return_value = "Religious Observance";
          break;
        case Data.Attendance.DFESDescription.StudyLeave:
          return_value = "Study Leave";
          break;
        case Data.Attendance.DFESDescription.TravellerAbsence:
          return_value = "Traveller Absence";
          break;

       
        // These five fold to UnauthorisedAbsence.
        case Data.Attendance.DFESDescription.DoNotUse:
          return_value = "Do Not Use";
          break;
        case Data.Attendance.DFESDescription.FamilyHolidayNotAgreed:
          return_value = "Family Holiday Not Agreed";
          break;
        case Data.Attendance.DFESDescription.LateAfterReg:
          return_value = "Late After Reg";
          break;
        case Data.Attendance.DFESDescription.NoReasonYetPovidedForAbsence:
          return_value = "No Reason Yet Povided For Absence";
          break;
        case Data.Attendance.DFESDescription.UnauthorisedCircumstances:
          return_value = "Unauthorised Circumstances";
          break;
       
        // These five fold to AttendanceNotRequired.
        case Data.Attendance.DFESDescription.EnforcedClosure:
          return_value = "Enforced Closure";
          break;
        case Data.Attendance.DFESDescription.NonCompulsorySchoolAgeAbsence:
          return_value = "Non Compulsory School Age Absence";
          break;
        case Data.Attendance.DFESDescription.PupilNotOnRoll:
          return_value = "Pupil Not On Roll";
          break;
        case Data.Attendance.DFESDescription.SchoolClosedToPupils:
          return_value = "School Closed To Pupils";
          break;
        case Data.Attendance.DFESDescription.SchoolClosedToPupilsAndStaff:
          return_value = "School Closed To Pupils And Staff";
          break;
      }
      
      return return_value;
    }
    /// <summary>
    /// Folds a description into one of six categories. The result starts as NoMarkRecorded, so any
    /// description the switch does not list also counts as NoMarkRecorded instead of raising an
    /// error. NONE is never returned from here.
    /// </summary>
    public Data.Attendance.StatisticalMeaning DFESStatisticalMeaning(Data.Attendance.DFESDescription dfes_description)
    {
      Data.Attendance.StatisticalMeaning return_value = Data.Attendance.StatisticalMeaning.NoMarkRecorded;
      switch (dfes_description)
      {
        case Data.Attendance.DFESDescription.AllShouldAttendNoMarkRecorded:
        case Data.Attendance.DFESDescription.Unkown:
          return_value = Data.Attendance.StatisticalMeaning.NoMarkRecorded;
          break;
        // Late before registration counts as present, while LateAfterReg below counts as
        // unauthorised absence.
        case Data.Attendance.DFESDescription.LateBeforeReg:
        case Data.Attendance.DFESDescription.Present:
        case Data.Attendance.DFESDescription.PresentAM:
        case Data.Attendance.DFESDescription.PresentPM:
          return_value = Data.Attendance.StatisticalMeaning.Present;
          break;

        // Pupils away on approved off-site or educational activity get a category of their own
        // rather than authorised absence.
        case Data.Attendance.DFESDescription.ApprovedSportingActivity:
        case Data.Attendance.DFESDescription.DualRegistration:
        case Data.Attendance.DFESDescription.EducatedOffSite:
        case Data.Attendance.DFESDescription.EducationalVisit:
        case Data.Attendance.DFESDescription.Interview:
        case Data.Attendance.DFESDescription.WorkExperience:
          return_value = Data.Attendance.StatisticalMeaning.ApprovedEducationalAbsence;
          break;

        case Data.Attendance.DFESDescription.AnnualFamilyHolidayAgreed:
        case Data.Attendance.DFESDescription.Excluded:
        case Data.Attendance.DFESDescription.ExtendedFamilyHolidayAgreed:
        case Data.Attendance.DFESDescription.FamilyHolidayAgreed:
        case Data.Attendance.DFESDescription.Illness:
        case Data.Attendance.DFESDescription.MedicalDentalAppointments:
        case Data.Attendance.DFESDescription.OtherAuthorisedCircumstances:
        case Data.Attendance.DFESDescription.ReligiousObservance:
        case Data.Attendance.DFESDescription.StudyLeave:
        case Data.Attendance.DFESDescription.TravellerAbsence:
          return_value = Data.Attendance.StatisticalMeaning.AuthorisedAbsence;
          break;
        
        // DoNotUse is reached from both '@' and 'Z' in DFESMeaning, so either mark counts as
        // unauthorised absence.
        case Data.Attendance.DFESDescription.DoNotUse:
        case Data.Attendance.DFESDescription.FamilyHolidayNotAgreed:
        case Data.Attendance.DFESDescription.LateAfterReg:
        case Data.Attendance.DFESDescription.NoReasonYetPovidedForAbsence:
        case Data.Attendance.DFESDescription.UnauthorisedCircumstances:
          return_value = Data.Attendance.StatisticalMeaning.UnauthorisedAbsence;
          break;
        
        // These descriptions mean the pupil was not expected to attend; for example '#' gives
        // SchoolClosedToPupilsAndStaff and lands here.
        case Data.Attendance.DFESDescription.EnforcedClosure:
        case Data.Attendance.DFESDescription.NonCompulsorySchoolAgeAbsence:
        case Data.Attendance.DFESDescription.PupilNotOnRoll:
        case Data.Attendance.DFESDescription.SchoolClosedToPupils:
        case Data.Attendance.DFESDescription.SchoolClosedToPupilsAndStaff:
          return_value = Data.Attendance.StatisticalMeaning.AttendanceNotRequired;
          break;
      }

      return return_value;
    }
    
    /// <summary>
    /// Turns the char into a one-character string so that both overloads share a single switch.
    /// </summary>
    public Data.Attendance.DFESDescription DFESMeaning(char mark)
    {
      return this.DFESMeaning(mark.ToString());
    }
    /// <summary>
    /// Upper-cases the mark first, so "l" and "L" both give LateBeforeReg, while symbol marks pass
    /// through unchanged. Any input without a case, including strings longer than one character,
    /// falls to Unkown. A null mark throws NullReferenceException at ToUpper.
    /// </summary>
    public Data.Attendance.DFESDescription DFESMeaning(string mark)
    {
      Data.Attendance.DFESDescription return_value = Data.Attendance.DFESDescription.Unkown;
      switch (mark.ToUpper())
      {
        // '/' and '\\' each record presence for one session; both fold to Present in
        // DFESStatisticalMeaning.
        case "/" :
          return_value = Data.Attendance.DFESDescription.PresentAM;
          break;
        case "\\":
          return_value = Data.Attendance.DFESDescription.PresentPM;
          break;

        case "!":
          return_value = Data.Attendance.DFESDescription.NonCompulsorySchoolAgeAbsence;
          break;
        case "#":
          return_value = Data.Attendance.DFESDescription.SchoolClosedToPupilsAndStaff;
          break;
        case "*":
          return_value = Data.Attendance.DFESDescription.PupilNotOnRoll;
          break;
        case "-":
          return_value = Data.Attendance.DFESDescription.AllShouldAttendNoMarkRecorded;
          break;
        // Shares DoNotUse with "Z" further down.
        case "@":
          return_value = Data.Attendance.DFESDescription.DoNotUse;
          break;

        // The letters A, K and Q have no case and give Unkown, which matches their absence from
        // allDfesCodes.
        case "B":
          return_value = Data.Attendance.DFESDescription.EducatedOffSite;
          break;
        case "C":
          return_value = Data.Attendance.DFESDescription.OtherAuthorisedCircumstances;
          break;
        case "D":
          return_value = Data.Attendance.DFESDescription.DualRegistration;
          break;
        case "E":
          return_value = Data.Attendance.DFESDescription.Excluded;
          break;
        case "F":
          return_value = Data.Attendance.DFESDescription.ExtendedFamilyHolidayAgreed;
          break;
        case "G":
          return_value = Data.Attendance.DFESDescription.FamilyHolidayNotAgreed;
          break;
        case "H":
          return_value = Data.Attendance.DFESDescription.FamilyHolidayAgreed;
          break;
        case "I":
          return_value = Data.Attendance.DFESDescription.Illness;
          break;
        case "J":
          return_value = Data.Attendance.DFESDescription.Interview;
          break;
        // 'L' and 'U' both describe lateness but land in different categories: Present and
        // UnauthorisedAbsence respectively.
        case "L":
          return_value = Data.Attendance.DFESDescription.LateBeforeReg;
          break;
        case "M":
          return_value = Data.Attendance.DFESDescription.MedicalDentalAppointments;
          break;
        case "N":
          return_value = Data.Attendance.DFESDescription.NoReasonYetPovidedForAbsence;
          break;
        case "O":
          return_value = Data.Attendance.DFESDescription.UnauthorisedCircumstances;
          break;
        case "P":
          return_value = Data.Attendance.DFESDescription.ApprovedSportingActivity;
          break;
        case "R":
          return_value = Data.Attendance.DFESDescription.ReligiousObservance;
          break;
        case "S":
          return_value = Data.Attendance.DFESDescription.StudyLeave;
          break;
        case "T":
          return_value = Data.Attendance.DFESDescription.TravellerAbsence;
          break;
        case "U":
          return_value = Data.Attendance.DFESDescription.LateAfterReg;
          break;
        case "V":
          return_value = Data.Attendance.DFESDescription.EducationalVisit;
          break;
        case "W":
          return_value = Data.Attendance.DFESDescription.WorkExperience;
          break;
        case "X":
          return_value = Data.Attendance.DFESDescription.SchoolClosedToPupils;
          break;
        case "Y":
          return_value = Data.Attendance.DFESDescription.EnforcedClosure;
          break;
        case "Z":
          return_value = Data.Attendance.DFESDescription.DoNotUse;
          break;
        default:
          return_value = Data.Attendance.DFESDescription.Unkown;
          break;
      }
      return return_value;
    }
    /// <summary>
    /// Matches without regard to case after ToLower, and accepts several spellings for some
    /// categories; for example "Approved Edu. Activity" gives ApprovedEducationalAbsence. Extra
    /// spaces or any unlisted wording return NONE, which differs from every category
    /// DFESStatisticalMeaning produces. A null meaning throws NullReferenceException at ToLower.
    /// </summary>
    public Data.Attendance.StatisticalMeaning ParseStatisticalMeaning(string meaning)
    {
      Data.Attendance.StatisticalMeaning return_value = Data.Attendance.StatisticalMeaning.NONE;
      switch (meaning.ToLower())
      {
        case "approved educational absence":
        case "approved educational activity":
        case "approved edu. activity" :
          return_value = Data.Attendance.StatisticalMeaning.ApprovedEducationalAbsence;
          break;
        case "authorised absence":
          return_value = Data.Attendance.StatisticalMeaning.AuthorisedAbsence;
          break;
        case "no mark recorded":
        case "no mark":
          return_value = Data.Attendance.StatisticalMeaning.NoMarkRecorded;
          break;
        case "present":
          return_value = Data.Attendance.StatisticalMeaning.Present;
          break;
        case "unauthorised absence":
          return_value = Data.Attendance.StatisticalMeaning.UnauthorisedAbsence;
          break;
        case "attendance not required":
          return_value = Data.Attendance.StatisticalMeaning.AttendanceNotRequired;
          break;
        default:
          return_value = Data.Attendance.StatisticalMeaning.NONE;
          break;
      }

      return return_value;
    }

    /// <summary>
    /// The subclass reports whether its source offers registration codes; HasRegistration combines
    /// this with the endpoint and HasPep() checks.
    /// </summary>
    protected abstract Boolean _HasRegistration();
    protected abstract List<Data.Attendance.Code> _ExtractRegistration(Settings.School school);

    protected abstract Boolean _HasLesson();
    protected abstract List<Data.Attendance.Code> _ExtractLesson(Settings.School school);

    /// <summary>
    /// Throws NotAvailableException when HasRegistration is false, rather than returning an empty
    /// dictionary.
    /// </summary>
    public Dictionary<Char, Data.Attendance.Code> ExtractRegistration(Settings.School school)
    {
      if (this.HasRegistration(school))
        return this.AddToDictionary(this._ExtractRegistration(school));
      else
        throw new FrogExtractorLibrary.NotAvailableException();
    }
    public Dictionary<Char, Data.Attendance.Code> ExtractLesson(Settings.School school)
    {
      if (this.HasLesson(school))
        return this.AddToDictionary(this._ExtractLesson(school));
      else
        throw new NotAvailableException();
    }
    /// <summary>
    /// Keys the codes by Mark and keeps the first code seen for each mark; two codes both marked
    /// 'N' give one entry holding the earlier code. Marks outside allDfesCodes are kept too, since
    /// nothing here checks them against that list.
    /// </summary>
    private Dictionary<Char, Data.Attendance.Code> AddToDictionary(List<Data.Attendance.Code> codes)
    {
      Dictionary<Char, Data.Attendance.Code> return_value = new Dictionary<char, Data.Attendance.Code>();

      foreach (Data.Attendance.Code code in codes)
      {
        if (!return_value.ContainsKey(code.Mark))
          return_value.Add(code.Mark, code);
      }
      return return_value;
    }
    #endregion
  }
}
