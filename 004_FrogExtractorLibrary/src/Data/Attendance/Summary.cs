/*
 * Tallies one student's attendance into seven counters. LoadMarks takes two maps keyed by mark:
 * one from each mark to its DFES category, and one from each mark to how many times it occurred.
 * It adds each count to the counter its category belongs to. Every mark in the counts map must
 * appear in the category map, or the load stops with an exception. Counters start at zero and
 * LoadMarks only adds to them, so a fresh Summary is needed for each load.
 */
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data.Attendance
{
    public class Summary
    {
        private String studentId = String.Empty;
        private int present = 0;
        private int unexplainedAbsent = 0;
        private int lateBefore = 0;
        private int lateAfter = 0;
        private int authorisedAbsent = 0;
        private int unauthorisedAbsent = 0;
        private int educationalActivity = 0;

        public Summary()
        {
        }

        public String StudentId
        {
            get { return studentId; }
            set { studentId = value; }
        }

        public int Present
        {
            get { return present; }
            set { present = value; }
        }

        public int UnexplainedAbsent
        {
            get { return unexplainedAbsent; }
            set { unexplainedAbsent = value; }
        }

        public int LateBefore
        {
            get { return lateBefore; }
            set { lateBefore = value; }
        }

        public int LateAfter
        {
            get { return lateAfter; }
            set { lateAfter = value; }
        }

        public int AuthorisedAbsent
        {
            get { return authorisedAbsent; }
            set { authorisedAbsent = value; }
        }

        public int UnauthorisedAbsent
        {
            get { return unauthorisedAbsent; }
            set { unauthorisedAbsent = value; }
        }

        public int EducationalActivity
        {
            get { return educationalActivity; }
            set { educationalActivity = value; }
        }

        /// <summary>
        /// Example: relationships {A: Present, B: Illness, C: LateBeforeReg} with summaries {A: 40,
        /// B: 3, C: 2} gives Present 40, AuthorisedAbsent 3 and LateBefore 2, and leaves the other
        /// counters unchanged.
        /// </summary>
        public void LoadMarks(Dictionary<String, DFESDescription> relationships, Dictionary<String, int> summaries)
        {
            // Only marks that actually occurred drive the loop; extra entries in relationships are
            // ignored.
            foreach(String mark in summaries.Keys)
            {
                // The throw comes mid-loop, so counts already added for keys visited earlier are
                // kept, and the Summary is left partly loaded.
                if (!relationships.ContainsKey(mark))
                {
                    throw new Exception("Unhandled mark: '" + mark + "'");
                }                
                // Every category adds on top of existing totals, so calling this twice counts
                // marks twice. A category not listed is silently skipped.
                switch(relationships[mark])
                {
                    // Unkown and the no-mark category both land in UnexplainedAbsent, so codes
                    // whose category was never set still count somewhere.
                    case DFESDescription.AllShouldAttendNoMarkRecorded:
                    case DFESDescription.Unkown:
                        UnexplainedAbsent += summaries[mark];
                        break;
                    // Morning-only and afternoon-only presence add to the same Present total as
                    // full presence.
                    case DFESDescription.Present:
                    case DFESDescription.PresentAM:
                    case DFESDescription.PresentPM:
                        Present += summaries[mark]; 
                        break;
                    // Sporting, off-site, visit, interview, work experience and dual registration
                    // marks go into EducationalActivity rather than Present, so these are kept
                    // apart from Present.
                    case DFESDescription.ApprovedSportingActivity:
                    case DFESDescription.DualRegistration:
                    case DFESDescription.EducatedOffSite:
                    case DFESDescription.EducationalVisit:
                    case DFESDescription.Interview:
                    case DFESDescription.WorkExperience:
                        EducationalActivity += summaries[mark];
                        break;
                    case DFESDescription.AnnualFamilyHolidayAgreed:
                    case DFESDescription.Excluded:
                    case DFESDescription.ExtendedFamilyHolidayAgreed:
                    case DFESDescription.FamilyHolidayAgreed:
                    case DFESDescription.Illness:
                    case DFESDescription.MedicalDentalAppointments:
                    case DFESDescription.OtherAuthorisedCircumstances:
                    case DFESDescription.ReligiousObservance:
                    case DFESDescription.StudyLeave:
                    case DFESDescription.TravellerAbsence:
                        AuthorisedAbsent += summaries[mark];
                        break;
                    // DoNotUse is counted as an unauthorised absence rather than skipped.
                    case DFESDescription.DoNotUse:
                    case DFESDescription.FamilyHolidayNotAgreed:
                    case DFESDescription.NoReasonYetPovidedForAbsence:
                    case DFESDescription.UnauthorisedCircumstances:
                        UnauthorisedAbsent += summaries[mark];
                        break;
                    // The two late counts are added like the others: marks sharing a late
                    // category sum, so counts 2 then 3 give 5.
                    case DFESDescription.LateBeforeReg:
                        LateBefore += summaries[mark];
                        break;
                    case DFESDescription.LateAfterReg:
                        LateAfter += summaries[mark];
                        break;
                }
            }
        }
    }
}
