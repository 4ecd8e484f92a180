/*
 * Writes one school's extract as XML through an XmlTextWriter that the caller owns, appending
 * elements wherever the writer currently stands. BasicInfo leaves MISData and Info open, OpenUsers
 * and OpenTimetables each leave one wrapper open for their Close partner, and every other writer
 * leaves the nesting as it found it, so the caller decides the order and must balance the open
 * elements. Every ID is built as an optional type letter, then the school's FrogIDPrefix result
 * for the controller's IncludeFrogPrefix flag, then the MIS id. A reference written in one section
 * therefore takes the same form as the ID it points to in another, such as "s" plus prefix plus id
 * for students. One shared instance, created by Instance, holds the controller that the writers
 * read settings from.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Assessment;
using FrogExtractorLibrary.Data.Attendance;
using FrogExtractorLibrary.Data.Behaviours;
using FrogExtractorLibrary.Data.Gradesets;
using FrogExtractorLibrary.Data.Groups;
using FrogExtractorLibrary.Data.Groups.Members;
using FrogExtractorLibrary.Data.Timetables;
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Data.Users.Relationships;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Xml;

namespace FrogExtractorLibrary.Extractors.V2 {
    
    /// <summary>
    /// Only the members that write elements shape the output; the methods with empty bodies add
    /// nothing to the XML when called.
    /// </summary>
    public class ExtractorGateway : IExtractorGateway {
        
        /// <summary>
        /// Lazily filled by Instance on its first call and never replaced afterwards.
        /// </summary>
        private static ExtractorGateway instance;
        /// <summary>
        /// Read by nearly every writer for IncludeFrogPrefix, and by the student writer for its
        /// contextual-data switches; BasicInfo uses its own controller parameter instead.
        /// </summary>
        private Controller controller;
        
        /// <summary>
        /// Private, so Instance is the only way to obtain a gateway.
        /// </summary>
        private ExtractorGateway(Controller controller) {
            this.controller = controller;
        }
        
        /// <summary>
        /// Returns true on every call; no setting or state changes the answer.
        /// </summary>
        public bool ExtractAsMultipleFiles() {
            return true;
        }
        
        /// <summary>
        /// Leaves MISData, the root element, and Info open; the caller closes Info, and later
        /// writers nest inside MISData, which the caller must close. IsManual comes from the schedule, but ManualExtract is always "False". Setting
        /// flags are lower-case "true" or "false", while IsManual and SSL use .NET's "True" or
        /// "False".
        /// </summary>
        public void BasicInfo(XmlTextWriter xwriter, Controller controller, Extract extract, SchoolSchedule schedule, ExtractType extract_type) {
            xwriter.WriteStartElement("MISData");
            xwriter.WriteStartElement("Info");
            xwriter.WriteStartElement("School");
            xwriter.WriteElementString("LEACode", extract.School.LACode);
            xwriter.WriteElementString("Name", extract.School.Name);
            xwriter.WriteElementString("Code", extract.School.SchoolCode);
            // The Guid is written with its default ToString form, the hyphenated 32-digit layout.
            xwriter.WriteElementString("Guid", extract.School.Guid.ToString());
            xwriter.WriteEndElement();
            xwriter.WriteStartElement("MIS");
            // Both this MIS Name and the Extract Name further down come from the controller passed
            // as a parameter, not from the controller field held by the instance.
            xwriter.WriteElementString("Name", controller.Name());
            // These MIS elements are written empty so that the Info block always carries the same
            // set of child elements.
            xwriter.WriteElementString("Version", string.Empty);
            xwriter.WriteElementString("OS", string.Empty);
            xwriter.WriteElementString("OSMajorVersion", string.Empty);
            xwriter.WriteElementString("OSMinorVersion", string.Empty);
            xwriter.WriteElementString("Language", string.Empty);
            // The IP address and machine name describe the computer running the extract, not the
            // school's server.
            xwriter.WriteElementString("IP", controller.LocalIPAddress());
            xwriter.WriteElementString("MachineName", Environment.MachineName);
            xwriter.WriteElementString("IsManual", schedule.IsManual.ToString());
            xwriter.WriteEndElement();
            xwriter.WriteStartElement("Extract");
            xwriter.WriteElementString("Name", controller.Name());
            xwriter.WriteElementString("Version", controller.Version());
            // DateStart is always empty; DateEnd is the moment this method runs, written with the
            // current culture's default format rather than the fixed patterns used elsewhere in
            // this class.
            xwriter.WriteElementString("DateStart", string.Empty);
            xwriter.WriteElementString("DateEnd", DateTime.Now.ToString());
            xwriter.WriteElementString("FrogServer", extract.School.FrogServer);
            xwriter.WriteElementString("AcademicYear", extract.School.AcademicYear);
            xwriter.WriteElementString("SSL", extract.School.SSL.ToString());
            xwriter.WriteElementString("ManualExtract", "False");
            // Configuration echoes the school's extract settings so that a reader of the file can
            // tell which sections were requested.
            xwriter.WriteStartElement("Configuration");
            xwriter.WriteStartElement("Users");
            xwriter.WriteStartElement("Students");
            xwriter.WriteElementString("Active", extract.School.Settings.Extract.Users.Students.Active.ToString().ToLower());
            xwriter.WriteElementString("Pre", extract.School.Settings.Extract.Users.Students.Pre.ToString().ToLower());
            xwriter.WriteElementString("Leavers", extract.School.Settings.Extract.Users.Students.Leavers.ToString().ToLower());
            xwriter.WriteElementString("DualReg", extract.School.Settings.Extract.Users.Students.DualReg.ToString().ToLower());
            xwriter.WriteElementString("Guest", extract.School.Settings.Extract.Users.Students.Guest.ToString().ToLower());
            xwriter.WriteEndElement();
            xwriter.WriteStartElement("Staff");
            xwriter.WriteElementString("Teaching", extract.School.Settings.Extract.Users.Staff.Teaching.ToString().ToLower());
            xwriter.WriteElementString("PreAdminTeaching", extract.School.Settings.Extract.Users.Staff.PreAdminTeaching.ToString().ToLower());
            xwriter.WriteElementString("NonTeaching", extract.School.Settings.Extract.Users.Staff.NonTeaching.ToString().ToLower());
            xwriter.WriteElementString("PreAdminNonTeaching", extract.School.Settings.Extract.Users.Staff.PreAdminNonTeaching.ToString().ToLower());
            // The element is named Supply but reads the SupplyTeachers setting.
            xwriter.WriteElementString("Supply", extract.School.Settings.Extract.Users.Staff.SupplyTeachers.ToString().ToLower());
            xwriter.WriteEndElement();
            xwriter.WriteStartElement("Parents");
            // A Parents element nested inside the Parents wrapper carries the flag for parents
            // themselves, beside the relationship flags for each parent kind.
            xwriter.WriteElementString("Parents", extract.School.Settings.Extract.Users.Parents.ToString().ToLower());
            xwriter.WriteElementString("Relationship", extract.School.Settings.Extract.Users.ParentRelationships.ToString().ToLower());
            xwriter.WriteElementString("PreAdminParents", extract.School.Settings.Extract.Users.PreAdminParents.ToString().ToLower());
            xwriter.WriteElementString("PreAdminRelationship", extract.School.Settings.Extract.Users.PreAdminParentRelationships.ToString().ToLower());
            xwriter.WriteElementString("DualRegParents", extract.School.Settings.Extract.Users.DualRegParents.ToString().ToLower());
            xwriter.WriteElementString("DualRegRelationship", extract.School.Settings.Extract.Users.DualRegParentRelationships.ToString().ToLower());
            xwriter.WriteElementString("GuestParents", extract.School.Settings.Extract.Users.GuestParents.ToString().ToLower());
            xwriter.WriteElementString("GuestRelationship", extract.School.Settings.Extract.Users.GuestParentRelationships.ToString().ToLower());
            xwriter.WriteEndElement();
            xwriter.WriteEndElement();
            xwriter.WriteStartElement("Groups");
            xwriter.WriteElementString("Teaching", extract.School.Settings.Extract.Groups.Teaching.ToString().ToLower());
            xwriter.WriteElementString("Registration", extract.School.Settings.Extract.Groups.Registration.ToString().ToLower());
            xwriter.WriteElementString("Year", extract.School.Settings.Extract.Groups.Year.ToString().ToLower());
            xwriter.WriteElementString("House", extract.School.Settings.Extract.Groups.House.ToString().ToLower());
            xwriter.WriteElementString("Other", extract.School.Settings.Extract.Groups.Other.ToString().ToLower());
            // Members is nested inside Groups and repeats the five group kinds with the
            // GroupMembers settings, so group and membership flags can differ per kind.
            xwriter.WriteStartElement("Members");
            xwriter.WriteElementString("Teaching", extract.School.Settings.Extract.GroupMembers.Teaching.ToString().ToLower());
            xwriter.WriteElementString("Registration", extract.School.Settings.Extract.GroupMembers.Registration.ToString().ToLower());
            xwriter.WriteElementString("Year", extract.School.Settings.Extract.GroupMembers.Year.ToString().ToLower());
            xwriter.WriteElementString("House", extract.School.Settings.Extract.GroupMembers.House.ToString().ToLower());
            xwriter.WriteElementString("Other", extract.School.Settings.Extract.GroupMembers.Other.ToString().ToLower());
            xwriter.WriteEndElement();
            xwriter.WriteEndElement();
            xwriter.WriteStartElement("Subjects");
            xwriter.WriteElementString("Active", extract.School.Settings.Extract.Subjects.Active.ToString().ToLower());
            xwriter.WriteElementString("Full", extract.School.Settings.Extract.Subjects.Full.ToString().ToLower());
            xwriter.WriteEndElement();
            // Rooms is a single flag element rather than a wrapper, unlike its neighbours.
            xwriter.WriteElementString("Rooms", extract.School.Settings.Extract.Rooms.ToString().ToLower());
            xwriter.WriteStartElement("Gradesets");
            xwriter.WriteElementString("Gradesets", extract.School.Settings.Extract.Gradesets.Gradesets.ToString().ToLower());
            xwriter.WriteElementString("GradesetHistory", extract.School.Settings.Extract.Gradesets.History.ToString().ToLower());
            xwriter.WriteElementString("Grades", extract.School.Settings.Extract.Gradesets.Grades.ToString().ToLower());
            xwriter.WriteEndElement();
            xwriter.WriteStartElement("Timetables");
            xwriter.WriteElementString("Days", extract.School.Settings.Extract.Timetables.Days.ToString().ToLower());
            xwriter.WriteElementString("Periods", extract.School.Settings.Extract.Timetables.Periods.ToString().ToLower());
            xwriter.WriteElementString("Lessons", extract.School.Settings.Extract.Timetables.Lessons.ToString().ToLower());
            xwriter.WriteElementString("Instances", extract.School.Settings.Extract.Timetables.Instances.ToString().ToLower());
            xwriter.WriteEndElement();
            xwriter.WriteStartElement("Attendance");
            // Element names here are shorter than the property names: RegCodes reads
            // RegistrationCodes and Lesson reads Lessons.
            xwriter.WriteElementString("RegCodes", extract.School.Settings.Extract.Attendance.RegistrationCodes.ToString().ToLower());
            xwriter.WriteElementString("Registration", extract.School.Settings.Extract.Attendance.Registration.ToString().ToLower());
            xwriter.WriteElementString("LessonCodes", extract.School.Settings.Extract.Attendance.LessonCodes.ToString().ToLower());
            xwriter.WriteElementString("Lesson", extract.School.Settings.Extract.Attendance.Lessons.ToString().ToLower());
            xwriter.WriteEndElement();
            xwriter.WriteStartElement("Behaviour");
            xwriter.WriteElementString("Positive", extract.School.Settings.Extract.Behaviour.Positive.ToString().ToLower());
            xwriter.WriteElementString("Negative", extract.School.Settings.Extract.Behaviour.Negative.ToString().ToLower());
            xwriter.WriteEndElement();
            xwriter.WriteStartElement("Assessment");
            xwriter.WriteElementString("Aspects", extract.School.Settings.Extract.Assessment.Aspects.ToString().ToLower());
            xwriter.WriteElementString("Results", extract.School.Settings.Extract.Assessment.Results.ToString().ToLower());
            xwriter.WriteEndElement();
            // These two calls close Configuration and then Extract; the remaining open elements
            // are left for the caller.
            xwriter.WriteEndElement();
            xwriter.WriteEndElement();
        }

        public void OpenAdmin(Extract extract, XmlTextWriter xwriter)
        {

        }

        public void CloseAdmin(Extract extract, XmlTextWriter xwriter)
        {

        }

        /// <summary>
        /// Writes one flat DtAcademicYear element per year, with no wrapper element of its own.
        /// </summary>
        public void WriteAcademicYears(List<FrogExtractorLibrary.Data.Admin.AcademicYear> academic_years, Extract extract, XmlTextWriter xwriter)
        {
            foreach (FrogExtractorLibrary.Data.Admin.AcademicYear year in academic_years)
            {
                xwriter.WriteStartElement("DtAcademicYear");
                // Academic year IDs carry the prefix but no type letter.
                xwriter.WriteElementString("Id", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + year.Id);
                xwriter.WriteElementString("Name", year.Name);
                // The pattern gives two-digit day and month, a four-digit year and a 24-hour time;
                // the slashes and colons follow the current culture's separators.
                xwriter.WriteElementString("StartDate", year.StartDate.ToString("dd/MM/yyyy HH:mm:ss"));
                // DateTime.MinValue stands for a year with no end, so EndDate is written empty in
                // that case while StartDate is always formatted.
                if (year.EndDate != DateTime.MinValue)
                {
                    xwriter.WriteElementString("EndDate", year.EndDate.ToString("dd/MM/yyyy HH:mm:ss"));
                }
                else
                {
                    xwriter.WriteElementString("EndDate", string.Empty);
                }
                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// Opens a Users element that stays open until CloseUsers ends it; whatever is written in
        /// between nests inside it.
        /// </summary>
        public void OpenUsers(Extract extract, XmlTextWriter xwriter) {
            xwriter.WriteStartElement("Users");
        }
        
        /// <summary>
        /// Ends whatever element is innermost, so it only closes Users if every writer called since
        /// OpenUsers balanced its own elements.
        /// </summary>
        public void CloseUsers(Extract extract, XmlTextWriter xwriter) {
            xwriter.WriteEndElement();
        }

        /// <summary>
        /// Strips every full stop and both kinds of round bracket, so "J. (Jo)" becomes "J Jo"; a
        /// null or empty name is returned as it came in.
        /// </summary>
        private string ParseName(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                name = name.Replace(".", "");
                name = name.Replace("(", "");
                name = name.Replace(")", "");
            }

            return name;
        }
                
        /// <summary>
        /// All five student lists share one Students element, in the order active, dual-registered,
        /// guest, leavers, pre-admission; a student whose Id sits in two lists is written twice.
        /// </summary>
        public void WriteStudents(Extract extract, XmlTextWriter xwriter) {
            xwriter.WriteStartElement("Students");
            Students(extract.StudentsActive, extract, xwriter);
            Students(extract.StudentsDualReg, extract, xwriter);
            Students(extract.StudentsGuest, extract, xwriter);
            Students(extract.StudentsLeavers, extract, xwriter);
            Students(extract.StudentsPre, extract, xwriter);
            xwriter.WriteEndElement();
        }
        
        /// <summary>
        /// Writes Student elements straight into the element the caller has open, without a wrapper
        /// of its own, so an empty dictionary adds nothing.
        /// </summary>
        private void Students(Dictionary<string, FrogExtractorLibrary.Data.Users.Student> students, Extract extract, XmlTextWriter xwriter)
        {
            string id = string.Empty;

            if (students.Count > 0)
            {
                // ToList copies the values into a list before the loop, in the dictionary's
                // enumeration order.
                foreach (FrogExtractorLibrary.Data.Users.Student student in students.Values.ToList())
                {
                    // Only Male and Female map to "male" and "female"; every other Gender value
                    // leaves the Gender element empty.
                    string gender = string.Empty;
                    if (student.Gender == FrogExtractorLibrary.Data.Users.Gender.Male)
                    {
                        gender = "male";
                    }
                    else if (student.Gender == FrogExtractorLibrary.Data.Users.Gender.Female)
                    {
                        gender = "female";
                    }

                    // For a student with Id 1234 the ID attribute is "s", then the prefix, then
                    // "1234"; group members, relationships, behaviour, results and attendance
                    // build student references the same way.
                    id = "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student.Id;
                    xwriter.WriteStartElement("Student");
                    xwriter.WriteAttributeString("ID", id);
                    // Status is written with its ToString form, while MISId carries the raw id
                    // without letter or prefix.
                    xwriter.WriteAttributeString("Status", student.Status.ToString());
                    xwriter.WriteElementString("MISId", student.Id);
                    xwriter.WriteElementString("Username", student.Username);
                    // Each name field passes through ParseName, so full stops and brackets never
                    // reach the output.
                    xwriter.WriteElementString("ForenameLegal", ParseName(student.LegalForename));
                    xwriter.WriteElementString("ForenameChosen", ParseName(student.ChosenForename));
                    xwriter.WriteElementString("Middlename", ParseName(student.MiddleName));
                    xwriter.WriteElementString("SurnameLegal", ParseName(student.LegalSurname));
                    xwriter.WriteElementString("SurnameChosen", ParseName(student.ChosenSurname));
                    // DateTime.MinValue means no date of birth and gives an empty DOB; a real date
                    // is written as day, month and year with no time.
                    if (student.DateOfBirth != DateTime.MinValue)
                    {
                        xwriter.WriteElementString("DOB", student.DateOfBirth.ToString("dd/MM/yyyy"));
                    }
                    else
                    {
                        xwriter.WriteElementString("DOB", string.Empty);
                    }
                    xwriter.WriteElementString("Gender", gender);
                    if (student.DateOfAdmission != DateTime.MinValue)
                    {
                        xwriter.WriteElementString("DOA", student.DateOfAdmission.ToString("dd/MM/yyyy"));
                    }
                    else
                    {
                        xwriter.WriteElementString("DOA", string.Empty);
                    }
                    xwriter.WriteElementString("UPN", student.UPN);
                    xwriter.WriteElementString("ULN", student.ULN);
                    xwriter.WriteElementString("ADDNO", student.AdmissionNumber);
                    // Contextual fields need two switches: the school's ContextualData setting and
                    // then the controller's per-field Include flag, so a field is written only
                    // when both are on.
                    if (extract.School.Settings.Basic.Users.Students.ContextualData)
                    {
                        if (controller.Users().Students().IncludeNationality)
                        {
                            xwriter.WriteElementString("Nationality", student.Nationality);
                        }
                        if (controller.Users().Students().IncludeEthnicity)
                        {
                            xwriter.WriteElementString("EthnicityCode", student.EthnicityCode);
                            xwriter.WriteElementString("Ethnicity", student.Ethnicity);
                        }
                        if (controller.Users().Students().IncludeFirstLanguage)
                        {
                            xwriter.WriteElementString("FirstLanguage", student.FirstLanguage);
                        }
                        if (controller.Users().Students().IncludeEAL)
                        {
                            // Flags in this block are lower-cased, giving "true" or "false" rather
                            // than .NET's "True" or "False".
                            xwriter.WriteElementString("EAL", student.EAL.ToString().ToLower());
                        }
                        if (controller.Users().Students().IncludeIsGifted)
                        {
                            xwriter.WriteElementString("IsGifted", student.GiftedAndTalented.ToString().ToLower());
                        }
                        if (controller.Users().Students().IncludeIsTraveller)
                        {
                            xwriter.WriteElementString("IsTraveller", student.IsTraveller.ToString().ToLower());
                        }
                        if (controller.Users().Students().IncludeServiceChildren)
                        {
                            xwriter.WriteElementString("IsServiceChildren", student.ServiceChildren.ToString().ToLower());
                        }
                        if (controller.Users().Students().IncludeSEN)
                        {
                            xwriter.WriteElementString("SEN", student.SEN.ToString().ToLower());
                        }
                        if (controller.Users().Students().IncludePupilPremium)
                        {
                            xwriter.WriteElementString("PupilPremium", student.PupilPremium.ToString().ToLower());
                        }
                        if (controller.Users().Students().IncludeFreeSchoolMeals)
                        {
                            xwriter.WriteElementString("FSM", student.FSM.ToString().ToLower());
                        }
                        if (controller.Users().Students().IncludeInCare)
                        {
                            xwriter.WriteElementString("InCare", student.InCare.ToString().ToLower());
                        }
                    }
                    // CurrentYear is always written, whatever the contextual settings say.
                    xwriter.WriteElementString("CurrentYear", student.CurrentYearNumber.ToString());
                    // EmailWork is always present; when the school's student email setting is off
                    // it is written empty, so readers see a fixed element set.
                    if (extract.School.Settings.Basic.Users.Students.Email)
                    {
                        xwriter.WriteElementString("EmailWork", student.EmailPrimary);

                    }
                    else
                    {
                        xwriter.WriteElementString("EmailWork", "");
                    }
                    xwriter.WriteEndElement();
                }
            }
        }
        
        /// <summary>
        /// Teaching and pre-admission teaching staff each get their own Teachers wrapper when
        /// non-empty, so the Staff element can hold two sibling Teachers elements, and likewise two
        /// NonTeachers.
        /// </summary>
        public void WriteStaff(Extract extract, XmlTextWriter xwriter) {
            xwriter.WriteStartElement("Staff");
            Teachers(extract.StaffTeaching, extract, xwriter);
            Teachers(extract.StaffPreAdminTeaching, extract, xwriter);
            NonTeachers(extract.StaffNonteaching, extract, xwriter);
            NonTeachers(extract.StaffPreAdminNonteaching, extract, xwriter);
            SupplyTeachers(extract.StaffSupply, extract, xwriter);
            xwriter.WriteEndElement();
        }
        
        /// <summary>
        /// The Count check keeps an empty dictionary from producing an empty Teachers wrapper.
        /// </summary>
        private void Teachers(Dictionary<string, FrogExtractorLibrary.Data.Users.Staff> staffs, Extract extract, XmlTextWriter xwriter)
        {
            string id = string.Empty;
            string gender = string.Empty;

            if (staffs.Count > 0)
            {
                xwriter.WriteStartElement("Teachers");

                foreach (FrogExtractorLibrary.Data.Users.Staff staff in staffs.Values.ToList())
                {
                    // Teachers use the letter "t", so lesson and group teacher references built
                    // with "t" and the prefix match this ID.
                    id = "t" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + staff.Id;
                    // id and gender are declared outside the loop, so gender is reset for each
                    // staff member to keep one person's value from reaching the next.
                    gender = string.Empty;
                    if (staff.Gender == FrogExtractorLibrary.Data.Users.Gender.Male)
                    {
                        gender = "male";
                    }
                    else if (staff.Gender == FrogExtractorLibrary.Data.Users.Gender.Female)
                    {
                        gender = "female";
                    }

                    xwriter.WriteStartElement("Teacher");
                    xwriter.WriteAttributeString("ID", id);
                    xwriter.WriteAttributeString("Status", staff.Status.ToString());
                    xwriter.WriteElementString("MISId", staff.Id);
                    xwriter.WriteElementString("Username", staff.Username);
                    xwriter.WriteElementString("Title", staff.Title);
                    xwriter.WriteElementString("ForenameLegal", ParseName(staff.LegalForename));
                    xwriter.WriteElementString("ForenameChosen", ParseName(staff.ChosenForename));
                    xwriter.WriteElementString("Middlename", ParseName(staff.MiddleName));
                    xwriter.WriteElementString("SurnameLegal", ParseName(staff.LegalSurname));
                    xwriter.WriteElementString("SurnameChosen", ParseName(staff.ChosenSurname));


                    if (staff.DateOfBirth != DateTime.MinValue)
                    {
                        xwriter.WriteElementString("DOB", staff.DateOfBirth.ToString("dd/MM/yyyy"));
                    }
                    else
                    {
                        xwriter.WriteElementString("DOB", string.Empty);
                    }
                    xwriter.WriteElementString("Gender", gender);
                    xwriter.WriteElementString("StaffCode", staff.StaffCode);
                    xwriter.WriteElementString("TeachingNumber", staff.TeachingNumber);
                    // Teaching and non-teaching staff share the school's Staff email setting; when
                    // it is off EmailWork is written empty.
                    if (extract.School.Settings.Basic.Users.Staff.Email)
                    {
                        xwriter.WriteElementString("EmailWork", staff.EmailPrimary);
                    }
                    else
                    {
                        xwriter.WriteElementString("EmailWork", "");
                    }
                    xwriter.WriteEndElement();
                }

                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// Matches Teachers except for the "n" ID letter and the NonTeachers and NonTeacher element
        /// names.
        /// </summary>
        private void NonTeachers(Dictionary<string, FrogExtractorLibrary.Data.Users.Staff> staffs, Extract extract, XmlTextWriter xwriter)
        {
            string id = string.Empty;
            string gender = string.Empty;

            if (staffs.Count > 0)
            {
                xwriter.WriteStartElement("NonTeachers");

                foreach (FrogExtractorLibrary.Data.Users.Staff staff in staffs.Values.ToList())
                {
                    // The "n" letter matches the non-teacher references built for timetable
                    // lessons.
                    id = "n" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + staff.Id;
                    gender = string.Empty;
                    if (staff.Gender == FrogExtractorLibrary.Data.Users.Gender.Male)
                    {
                        gender = "male";
                    }
                    else if (staff.Gender == FrogExtractorLibrary.Data.Users.Gender.Female)
                    {
                        gender = "female";
                    }

                    xwriter.WriteStartElement("NonTeacher");
                    xwriter.WriteAttributeString("ID", id);
                    xwriter.WriteAttributeString("Status", staff.Status.ToString());
                    xwriter.WriteElementString("MISId", staff.Id);
                    xwriter.WriteElementString("Username", staff.Username);
                    xwriter.WriteElementString("Title", staff.Title);
                    xwriter.WriteElementString("ForenameLegal", ParseName(staff.LegalForename));
                    xwriter.WriteElementString("ForenameChosen", ParseName(staff.ChosenForename));
                    xwriter.WriteElementString("Middlename", ParseName(staff.MiddleName));
                    xwriter.WriteElementString("SurnameLegal", ParseName(staff.LegalSurname));
                    xwriter.WriteElementString("SurnameChosen", ParseName(staff.ChosenSurname));
                    if (staff.DateOfBirth != DateTime.MinValue)
                    {
                        xwriter.WriteElementString("DOB", staff.DateOfBirth.ToString("dd/MM/yyyy"));
                    }
                    else
                    {
                        xwriter.WriteElementString("DOB", string.Empty);
                    }
                    xwriter.WriteElementString("Gender", gender);
                    xwriter.WriteElementString("StaffCode", staff.StaffCode);
                    xwriter.WriteElementString("TeachingNumber", staff.TeachingNumber);
                    if (extract.School.Settings.Basic.Users.Staff.Email)
                    {
                        xwriter.WriteElementString("EmailWork", staff.EmailPrimary);
                    }
                    else
                    {
                        xwriter.WriteElementString("EmailWork", "");
                    }
                    xwriter.WriteEndElement();
                }

                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// Supply teachers are written with fewer fields than other staff: no Status attribute, no
        /// Username and no EmailWork element.
        /// </summary>
        private void SupplyTeachers(Dictionary<string, FrogExtractorLibrary.Data.Users.Staff> staffs, Extract extract, XmlTextWriter xwriter)
        {
            string id = string.Empty;
            string gender = string.Empty;

            if (staffs.Count > 0)
            {
                xwriter.WriteStartElement("SupplyTeachers");

                foreach (FrogExtractorLibrary.Data.Users.Staff supply in staffs.Values.ToList())
                {
                    // Supply teachers use the letter "y".
                    id = "y" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + supply.Id;
                    gender = string.Empty;
                    if (supply.Gender == FrogExtractorLibrary.Data.Users.Gender.Male)
                    {
                        gender = "male";
                    }
                    else if (supply.Gender == FrogExtractorLibrary.Data.Users.Gender.Female)
                    {
                        gender = "female";
                    }

                    xwriter.WriteStartElement("SupplyTeacher");
                    xwriter.WriteAttributeString("ID", id);
                    xwriter.WriteElementString("MISId", supply.Id);
                    xwriter.WriteElementString("Title", supply.Title);
                    xwriter.WriteElementString("ForenameLegal", ParseName(supply.LegalForename));
                    xwriter.WriteElementString("ForenameChosen", ParseName(supply.ChosenForename));
                    xwriter.WriteElementString("Middlename", ParseName(supply.MiddleName));
                    xwriter.WriteElementString("SurnameLegal", ParseName(supply.LegalSurname));
                    xwriter.WriteElementString("SurnameChosen", ParseName(supply.ChosenSurname));
                    if (supply.DateOfBirth != DateTime.MinValue)
                    {
                        xwriter.WriteElementString("DOB", supply.DateOfBirth.ToString("dd/MM/yyyy"));
                    }
                    else
                    {
                        xwriter.WriteElementString("DOB", string.Empty);
                    }
                    xwriter.WriteElementString("Gender", gender);
                    xwriter.WriteElementString("StaffCode", supply.StaffCode);
                    xwriter.WriteElementString("TeachingNumber", supply.TeachingNumber);
                    xwriter.WriteEndElement();
                }

                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// Writes every parent with its relationships nested inside, so one call produces the whole
        /// Parents section.
        /// </summary>
        public void WriteParents(Dictionary<string, FrogExtractorLibrary.Data.Users.Parent> parents, List<FrogExtractorLibrary.Data.Users.Relationships.Parents> relationships, Extract extract, XmlTextWriter xwriter)
        {

            xwriter.WriteStartElement("Parents");

            string parent_id = string.Empty;
            string relationship_id = string.Empty;

            // Parents are written in the dictionary's enumeration order.
            foreach (FrogExtractorLibrary.Data.Users.Parent parent in parents.Values)
            {
                parent_id = "p" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + parent.Id;
                xwriter.WriteStartElement("Parent");
                // Only PreAdmin is written as "PreAdmin"; every other ParentStatus value is
                // written as "Active".
                if (parent.Status == FrogExtractorLibrary.Data.Users.ParentStatus.PreAdmin)
                {
                    xwriter.WriteAttributeString("Status", "PreAdmin");
                }
                else
                {
                    xwriter.WriteAttributeString("Status", "Active");
                }
                // Unlike students and staff, the Status attribute comes before the ID attribute
                // here.
                xwriter.WriteAttributeString("ID", parent_id);
                xwriter.WriteElementString("MISID", parent.Id);
                xwriter.WriteElementString("Username", parent.Username);
                xwriter.WriteElementString("Title", parent.Title);
                xwriter.WriteElementString("ForenameLegal", ParseName(parent.LegalForename));
                xwriter.WriteElementString("ForenameChosen", ParseName(parent.ChosenForename));
                xwriter.WriteElementString("Middlename", ParseName(parent.MiddleName));
                xwriter.WriteElementString("SurnameLegal", ParseName(parent.LegalSurname));
                xwriter.WriteElementString("SurnameChosen", ParseName(parent.ChosenSurname));
                // Email, landline and mobile numbers each have their own school setting; when one
                // is off its pair of elements is still written, but empty.
                if (extract.School.Settings.Basic.Users.Parents.Email)
                {
                    xwriter.WriteElementString("EmailHome", parent.HomeEmail);
                    xwriter.WriteElementString("EmailWork", parent.WorkEmail);
                }
                else
                {
                    xwriter.WriteElementString("EmailHome", "");
                    xwriter.WriteElementString("EmailWork", "");
                }
                if (extract.School.Settings.Basic.Users.Parents.TelNumbers)
                {
                    xwriter.WriteElementString("TelHome", parent.HomeTel);
                    xwriter.WriteElementString("TelWork", parent.WorkTel);
                }
                else
                {
                    xwriter.WriteElementString("TelHome", "");
                    xwriter.WriteElementString("TelWork", "");
                }
                if (extract.School.Settings.Basic.Users.Parents.MobileNumbers)
                {
                    xwriter.WriteElementString("MobileHome", parent.HomeMobile);
                    xwriter.WriteElementString("MobileWork", parent.WorkMobile);
                }
                else
                {
                    xwriter.WriteElementString("MobileHome", "");
                    xwriter.WriteElementString("MobileWork", "");
                }

                // The Relationships element is written even when a parent has no matching
                // relationships.
                xwriter.WriteStartElement("Relationships");

                // The whole relationships list is scanned once per parent; since every matched
                // item shares the same ParentId, the stable OrderBy keeps their list order.
                foreach (FrogExtractorLibrary.Data.Users.Relationships.Parents relationship in relationships.Where(r => r.ParentId == parent.Id).OrderBy(r => r.ParentId))
                {
                    // Relationship IDs carry the prefix but no type letter.
                    relationship_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + relationship.Id;
                    xwriter.WriteStartElement("Relationship");
                    xwriter.WriteAttributeString("ID", relationship_id);
                    xwriter.WriteElementString("MISID", relationship.Id);
                    // The child reference uses "s" and the prefix, matching the ID attribute of
                    // the Student element.
                    xwriter.WriteElementString("StudentId", "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + relationship.ChildId);
                    // The type and the three flags use plain ToString, so booleans appear as
                    // "True" or "False", unlike the lower-cased flags elsewhere.
                    xwriter.WriteElementString("RType", relationship.RelationshipType.ToString());
                    xwriter.WriteElementString("Responsibility", relationship.ParentalResponsibililty.ToString());
                    xwriter.WriteElementString("CourtOrder", relationship.HasCourtOrder.ToString());
                    xwriter.WriteElementString("EmergencyContact", relationship.IsEmergencyContact.ToString());
                    xwriter.WriteEndElement();
                }

                xwriter.WriteEndElement();

                xwriter.WriteEndElement();
            }

            xwriter.WriteEndElement();


        }
        
        /// <summary>
        /// Teaching and registration groups always get their wrapper, while house, year and other
        /// groups are written only when they have at least one group.
        /// </summary>
        public void WriteGroups(Extract extract, XmlTextWriter xwriter) {
            xwriter.WriteStartElement("Groups");
            WriteGroupTeachers(extract, xwriter);
            WriteGroupRegistration(extract, xwriter);
            WriteGroupHouse(extract, xwriter);
            WriteGroupYear(extract, xwriter);
            WriteGroupOther(extract, xwriter);
            xwriter.WriteEndElement();
        }
        
        /// <summary>
        /// The TeachingGroups wrapper is written even when there are no teaching groups.
        /// </summary>
        private void WriteGroupTeachers(Extract extract, XmlTextWriter xwriter)
        {
            xwriter.WriteStartElement("TeachingGroups");

            string id = string.Empty;
            string student_id = string.Empty;
            string teacher_id = string.Empty;
            string subject_id = string.Empty;

            foreach (FrogExtractorLibrary.Data.Groups.Teaching tg in extract.GroupTeaching.Values.ToList())
            {
                // subject_id is reset for each group so a group without a SubjectId gets an empty
                // value instead of the previous group's.
                subject_id = string.Empty;
                if (!string.IsNullOrEmpty(tg.SubjectId))
                {
                    subject_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + tg.SubjectId;
                }

                // Teaching groups use "t", the same letter lessons use for their BaseGroup_ID.
                id = "t" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + tg.Id;
                xwriter.WriteStartElement("TeachingGroup");
                xwriter.WriteAttributeString("ID", id);
                xwriter.WriteElementString("MISID", tg.Id);
                xwriter.WriteElementString("Name", tg.Name);
                xwriter.WriteElementString("Code", tg.Code);
                xwriter.WriteElementString("Year", tg.Year.ToString());
                xwriter.WriteElementString("SubjectId", subject_id);
                xwriter.WriteStartElement("Teachers");

                //Teachers
                foreach (string t in tg.TeacherIds)
                {
                    // Empty teacher ids are skipped, so a blank entry adds no Teacher element.
                    if (!string.IsNullOrEmpty(t))
                    {
                        teacher_id = "t" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + t;
                        xwriter.WriteStartElement("Teacher");
                        xwriter.WriteAttributeString("ID", teacher_id);
                        xwriter.WriteEndElement();
                    }
                }

                xwriter.WriteEndElement();
                // Members come from MembersTeaching keyed by the group's raw Id; a group with no
                // entry still gets an empty Students element.
                xwriter.WriteStartElement("Students");

                //Students
                if (extract.MembersTeaching.ContainsKey(tg.Id))
                {
                    foreach (FrogExtractorLibrary.Data.Groups.Members.Teaching student in extract.MembersTeaching[tg.Id])
                    {
                        // Members with an empty UserId are skipped.
                        if (!string.IsNullOrEmpty(student.UserId))
                        {
                            student_id = "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student.UserId;
                            xwriter.WriteStartElement("Student");
                            xwriter.WriteAttributeString("ID", student_id);
                            xwriter.WriteEndElement();
                        }
                    }
                }

                xwriter.WriteEndElement();
                xwriter.WriteEndElement();
                // A DtGroupSubject element follows each TeachingGroup inside the same wrapper,
                // linking the group's "t" ID to its subject ID, while its own Id carries the
                // prefix without a letter.
                xwriter.WriteStartElement("DtGroupSubject");
                xwriter.WriteElementString("Id", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + tg.Id);
                xwriter.WriteElementString("Group_Id", "t" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + tg.Id);
                // Subject_Id repeats the value from the group's SubjectId element and has the same
                // form as the ID written by WriteSubjects.
                xwriter.WriteElementString("Subject_Id", subject_id);
                xwriter.WriteEndElement();
            }

            xwriter.WriteEndElement();
        }
        
        /// <summary>
        /// Mirrors the teaching group writer with the letter "r", members from MembersReg, and no
        /// subject link.
        /// </summary>
        private void WriteGroupRegistration(Extract extract, XmlTextWriter xwriter)
        {
            string id = string.Empty;
            string student_id = string.Empty;
            string teacher_id = string.Empty;

            xwriter.WriteStartElement("RegGroups");

            foreach (FrogExtractorLibrary.Data.Groups.Registration reg_group in extract.GroupRegistration.Values.ToList())
            {
                id = "r" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + reg_group.Id;
                xwriter.WriteStartElement("RegGroup");
                xwriter.WriteAttributeString("ID", id);
                xwriter.WriteElementString("MISID", reg_group.Id);
                xwriter.WriteElementString("Name", reg_group.Name);
                xwriter.WriteElementString("Code", reg_group.Code);
                xwriter.WriteElementString("Year", reg_group.Year.ToString());
                xwriter.WriteStartElement("Teachers");

                //Teachers
                foreach (string t in reg_group.TeacherIds)
                {
                    if (!string.IsNullOrEmpty(t))
                    {
                        // Registration group teachers are referenced with "t", the same form as
                        // Teacher IDs.
                        teacher_id = "t" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + t;
                        xwriter.WriteStartElement("Teacher");
                        xwriter.WriteAttributeString("ID", teacher_id);
                        xwriter.WriteEndElement();
                    }
                }

                xwriter.WriteEndElement();
                xwriter.WriteStartElement("Students");

                //Students
                if (extract.MembersReg.ContainsKey(reg_group.Id))
                {
                    foreach (FrogExtractorLibrary.Data.Groups.Members.Registration student in extract.MembersReg[reg_group.Id])
                    {
                        if (!string.IsNullOrEmpty(student.UserId))
                        {
                            student_id = "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student.UserId;
                            xwriter.WriteStartElement("Student");
                            xwriter.WriteAttributeString("ID", student_id);
                            xwriter.WriteEndElement();
                        }
                    }
                }

                xwriter.WriteEndElement();
                xwriter.WriteEndElement();
            }

            xwriter.WriteEndElement();
        }
        
        /// <summary>
        /// Written only when there is at least one house group; house groups list students but no
        /// teachers.
        /// </summary>
        private void WriteGroupHouse(Extract extract, XmlTextWriter xwriter)
        {
            string id = string.Empty;
            string student_id = string.Empty;

            if (extract.GroupHouse.Count > 0)
            {
                xwriter.WriteStartElement("HouseGroups");

                foreach (FrogExtractorLibrary.Data.Groups.House h in extract.GroupHouse.Values.ToList())
                {
                    // House groups use the letter "h".
                    id = "h" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + h.Id;
                    xwriter.WriteStartElement("HouseGroup");
                    xwriter.WriteAttributeString("ID", id);
                    xwriter.WriteElementString("MISID", h.Id);
                    xwriter.WriteElementString("Name", h.Name);
                    xwriter.WriteElementString("Code", h.Code);
                    xwriter.WriteElementString("Year", h.Year.ToString());
                    xwriter.WriteStartElement("Students");

                    //Students
                    if (extract.MembersHouse.ContainsKey(h.Id))
                    {
                        foreach (FrogExtractorLibrary.Data.Groups.Members.House student in extract.MembersHouse[h.Id])
                        {
                            if (!string.IsNullOrEmpty(student.UserId))
                            {
                                student_id = "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student.UserId;
                                xwriter.WriteStartElement("Student");
                                xwriter.WriteAttributeString("ID", student_id);
                                xwriter.WriteEndElement();
                            }
                        }
                    }

                    xwriter.WriteEndElement();
                    xwriter.WriteEndElement();
                }

                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// Written only when there is at least one year group.
        /// </summary>
        private void WriteGroupYear(Extract extract, XmlTextWriter xwriter)
        {
            string id = string.Empty;
            string student_id = string.Empty;

            if (extract.GroupYear.Count > 0)
            {
                xwriter.WriteStartElement("YearGroups");

                foreach (FrogExtractorLibrary.Data.Groups.Year y in extract.GroupYear.Values.ToList())
                {
                    // Year groups use the letter "y".
                    id = "y" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + y.Id;
                    xwriter.WriteStartElement("YearGroup");
                    xwriter.WriteAttributeString("ID", id);
                    xwriter.WriteElementString("MISID", y.Id);
                    xwriter.WriteElementString("Name", y.Name);
                    xwriter.WriteElementString("Code", y.Code);
                    xwriter.WriteElementString("Year", y.Year.ToString());
                    xwriter.WriteStartElement("Students");

                    //Students
                    if (extract.MembersYear.ContainsKey(y.Id))
                    {
                        foreach (FrogExtractorLibrary.Data.Groups.Members.Year student in extract.MembersYear[y.Id])
                        {
                            if (!string.IsNullOrEmpty(student.UserId))
                            {
                                student_id = "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student.UserId;
                                xwriter.WriteStartElement("Student");
                                xwriter.WriteAttributeString("ID", student_id);
                                xwriter.WriteEndElement();
                            }
                        }
                    }

                    xwriter.WriteEndElement();
                    xwriter.WriteEndElement();
                }

                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// Written only when there is at least one other group; unlike the other kinds it writes no
        /// Year element.
        /// </summary>
        private void WriteGroupOther(Extract extract, XmlTextWriter xwriter)
        {
            string id = string.Empty;
            string student_id = string.Empty;

            if (extract.GroupOther.Count > 0)
            {
                xwriter.WriteStartElement("OtherGroups");

                foreach (FrogExtractorLibrary.Data.Groups.Other o in extract.GroupOther.Values.ToList())
                {
                    // Other groups use the letter "o".
                    id = "o" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + o.Id;
                    xwriter.WriteStartElement("OtherGroup");
                    xwriter.WriteAttributeString("ID", id);
                    xwriter.WriteElementString("MISID", o.Id);
                    xwriter.WriteElementString("Name", o.Name);
                    xwriter.WriteElementString("Code", o.Code);
                    xwriter.WriteStartElement("Students");

                    //Students
                    if (extract.MembersOther.ContainsKey(o.Id))
                    {
                        foreach (FrogExtractorLibrary.Data.Groups.Members.Other student in extract.MembersOther[o.Id])
                        {
                            if (!string.IsNullOrEmpty(student.UserId))
                            {
                                student_id = "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student.UserId;
                                xwriter.WriteStartElement("Student");
                                xwriter.WriteAttributeString("ID", student_id);
                                xwriter.WriteEndElement();
                            }
                        }
                    }

                    xwriter.WriteEndElement();
                    xwriter.WriteEndElement();
                }

                xwriter.WriteEndElement();
            }
        }
        
        public void WriteGroupTeachingMembers(List<FrogExtractorLibrary.Data.Groups.Members.Teaching> members, Extract extract, XmlTextWriter xwriter) {
        }
        
        public void WriteGroupRegistrationMembers(List<FrogExtractorLibrary.Data.Groups.Members.Registration> members, Extract extract, XmlTextWriter xwriter) {
        }
        
        public void WriteGroupHouseMembers(List<FrogExtractorLibrary.Data.Groups.Members.House> members, Extract extract, XmlTextWriter xwriter) {
        }
        
        public void WriteGroupYearMembers(List<FrogExtractorLibrary.Data.Groups.Members.Year> members, Extract extract, XmlTextWriter xwriter) {
        }
        
        public void WriteGroupOtherMembers(List<FrogExtractorLibrary.Data.Groups.Members.Other> members, Extract extract, XmlTextWriter xwriter) {
        }
        
        public void WriteAddresses(List<FrogExtractorLibrary.Data.Address> addresses, Extract extract, XmlTextWriter xwriter) {
        }
        
        /// <summary>
        /// One flat DtSubjects element per subject; the ID has the prefix but no letter, the form
        /// teaching groups use for SubjectId.
        /// </summary>
        public void WriteSubjects(List<FrogExtractorLibrary.Data.Subject> subjects, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Subject s in subjects) {
                xwriter.WriteStartElement("DtSubjects");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + s.Id);
                xwriter.WriteElementString("Title", s.Name);
                xwriter.WriteElementString("Code", s.Code);
                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// One DtRooms element per room; Room_ID has the same form as the Room_ID written for
        /// lessons.
        /// </summary>
        public void WriteRooms(List<FrogExtractorLibrary.Data.Room> rooms, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Room r in rooms) {
                xwriter.WriteStartElement("DtRooms");
                xwriter.WriteElementString("Room_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + r.Id);
                xwriter.WriteElementString("Room_Code", r.Code);
                xwriter.WriteElementString("Room_Name", r.Name);
                xwriter.WriteElementString("Description", r.Description);
                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// One DtGradeset element per gradeset; its ID has the form that history entries use for
        /// GradesetID.
        /// </summary>
        public void WriteGradesets(List<FrogExtractorLibrary.Data.Gradeset> gradesets, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Gradeset gradeset in gradesets) {
                xwriter.WriteStartElement("DtGradeset");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + gradeset.Id);
                xwriter.WriteElementString("Name", gradeset.Name);
                xwriter.WriteElementString("Description", gradeset.Description);
                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// One DtGradesetHistory element per history entry.
        /// </summary>
        public void WriteGradesetHistory(List<FrogExtractorLibrary.Data.Gradesets.History> histories, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Gradesets.History history in histories) {
                xwriter.WriteStartElement("DtGradesetHistory");
                // A missing From becomes one year before today and a missing To one year after
                // today; these are written back into the passed objects, so later readers of the
                // list see them too.
                if (!(history.From.HasValue)) {
                    history.From = DateTime.Today.AddYears(-1);
                }
                if (!(history.To.HasValue)) {
                    history.To = DateTime.Today.AddYears(+1);
                }
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + history.Id);
                // An empty GradesetId gives an empty GradesetID instead of the prefix on its own.
                if (string.IsNullOrEmpty(history.GradesetId)) {
                    xwriter.WriteElementString("GradesetID", string.Empty);
                }
                else {
                    xwriter.WriteElementString("GradesetID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + history.GradesetId);
                }
                // After the defaults above both dates have values, so the empty branch is reached
                // only when a date equals DateTime.MinValue.
                if (history.From.HasValue && (history.From.Value > DateTime.MinValue)) {
                    xwriter.WriteElementString("StartDate", history.From.Value.ToString("dd/MM/yyyy HH:mm:ss"));
                }
                else {
                    xwriter.WriteElementString("StartDate", string.Empty);
                }
                if (history.To.HasValue && (history.To.Value > DateTime.MinValue)) {
                    xwriter.WriteElementString("EndDate", history.To.Value.ToString("dd/MM/yyyy HH:mm:ss"));
                }
                else {
                    xwriter.WriteElementString("EndDate", string.Empty);
                }
                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// One DtGrade element per grade, linked through GradesetHistoryID to the ID form written
        /// for gradeset history entries.
        /// </summary>
        public void WriteGradesetGrades(List<FrogExtractorLibrary.Data.Gradesets.Grade> grades, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Gradesets.Grade grade in grades) {
                xwriter.WriteStartElement("DtGrade");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + grade.Id);
                xwriter.WriteElementString("GradesetHistoryID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + grade.GradesetHistoryId);
                xwriter.WriteElementString("Description", grade.Description);
                xwriter.WriteElementString("Grade", grade.Label);
                // Value and Order are written with plain ToString.
                xwriter.WriteElementString("Value", grade.Value.ToString());
                xwriter.WriteElementString("Order", grade.Order.ToString());
                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// Opens a Timetables element that stays open until CloseTimetables ends it.
        /// </summary>
        public void OpenTimetables(Extract extract, XmlTextWriter xwriter) {
            xwriter.WriteStartElement("Timetables");
        }
        
        public void CloseTimetables(Extract extract, XmlTextWriter xwriter) {
            xwriter.WriteEndElement();
        }
        
        /// <summary>
        /// One DtDayEvents element per day; the Day_ID form matches the Day_ID that periods use.
        /// </summary>
        public void WriteTimetableDays(List<FrogExtractorLibrary.Data.Timetables.Day> days, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Timetables.Day d in days) {
                xwriter.WriteStartElement("DtDayEvents");
                xwriter.WriteElementString("Day_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + d.Id);
                xwriter.WriteElementString("Day_Name", d.Name);
                xwriter.WriteElementString("Day_Order", d.Order.ToString());
                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// Each period links to its day through Day_ID, built the same way as the day's own ID;
        /// Model_ID is copied raw without the prefix.
        /// </summary>
        public void WriteTimetablePeriods(List<FrogExtractorLibrary.Data.Timetables.Period> periods, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Timetables.Period p in periods) {
                xwriter.WriteStartElement("DtPeriodEvents");
                xwriter.WriteElementString("Period_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + p.Id);
                xwriter.WriteElementString("Day_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + p.DayId);
                xwriter.WriteElementString("Period_Name", p.Name);
                xwriter.WriteElementString("Period_Order", p.Order.ToString());
                xwriter.WriteElementString("Period_Number", p.Number.ToString());
                xwriter.WriteElementString("Model_ID", p.ModelId);
                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// One DtClassPeriod element per lesson, with only the first staff id used; the four id
        /// variables are reset on each pass so values do not carry between lessons.
        /// </summary>
        public void WriteTimetableLessons(List<FrogExtractorLibrary.Data.Timetables.Lesson> lessons, Extract extract, XmlTextWriter xwriter) {
            string teacher_id = string.Empty;
            string room_id = string.Empty;
            string period_id = string.Empty;
            string group_id = string.Empty;
            foreach (FrogExtractorLibrary.Data.Timetables.Lesson l in lessons) {
                teacher_id = string.Empty;
                room_id = string.Empty;
                period_id = string.Empty;
                group_id = string.Empty;
                // A non-teacher takes precedence over a teacher: if NonTeacherIds has any entry,
                // TeacherIds is not looked at, so NonTeacherIds of one empty string with
                // TeacherIds of "12" gives an empty Teacher_ID.
                if (l.NonTeacherIds.Count > 0) {
                    if (!string.IsNullOrEmpty(l.NonTeacherIds[0])) {
                        teacher_id = "n" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + l.NonTeacherIds[0];
                    }
                }
                else if ((l.TeacherIds.Count > 0) && !string.IsNullOrEmpty(l.TeacherIds[0])) {
                    teacher_id = "t" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + l.TeacherIds[0];
                }
                if (!string.IsNullOrEmpty(l.RoomId)) {
                    room_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + l.RoomId;
                }
                if (!string.IsNullOrEmpty(l.PeriodId)) {
                    period_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + l.PeriodId;
                }
                if (!string.IsNullOrEmpty(l.GroupId)) {
                    // BaseGroup_ID uses "t" and the prefix, the same form as a teaching group's
                    // ID.
                    group_id = "t" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + l.GroupId;
                }
                xwriter.WriteStartElement("DtClassPeriod");
                xwriter.WriteElementString("Class_Period_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + l.Id);
                xwriter.WriteElementString("BaseGroup_ID", group_id);
                xwriter.WriteElementString("Period_ID", period_id);
                xwriter.WriteElementString("Teacher_ID", teacher_id);
                xwriter.WriteElementString("Room_ID", room_id);
                // Every lesson gets the same window of one year before today to one year after
                // today, not dates taken from the lesson.
                xwriter.WriteElementString("Start_Date", DateTime.Today.AddYears(-1).ToString("dd/MM/yyyy HH:mm:ss"));
                xwriter.WriteElementString("End_Date", DateTime.Today.AddYears(+1).ToString("dd/MM/yyyy HH:mm:ss"));
                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// One DtPeriodInstances element per instance; a missing start or end time gives an empty
        /// element.
        /// </summary>
        public void WriteTimetableInstances(List<FrogExtractorLibrary.Data.Timetables.Instance> instances, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Timetables.Instance i in instances) {
                xwriter.WriteStartElement("DtPeriodInstances");
                // PeriodInstance_ID has the same form as the PeriodInstanceID written for lesson
                // attendance marks.
                xwriter.WriteElementString("PeriodInstance_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + i.Id);
                xwriter.WriteElementString("Period_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + i.PeriodId);
                xwriter.WriteElementString("StartDate", (!i.Start.HasValue) ? string.Empty : i.Start.Value.ToString("dd/MM/yyyy HH:mm:ss"));
                xwriter.WriteElementString("EndDate", (!i.End.HasValue) ? string.Empty : i.End.Value.ToString("dd/MM/yyyy HH:mm:ss"));
                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// Writes one DtBehaviourNeg row for one student of a negative behaviour record, using only
        /// the first teacher id and the first behaviour type.
        /// </summary>
        private void WriteBehaviourNegativeSingle(FrogExtractorLibrary.Data.Behaviours.Negative behaviour, Extract extract, XmlTextWriter xwriter, string student_id)
        {
            string teacher_id = string.Empty;
            string type = string.Empty;

            if (behaviour.TeacherIds.Count > 0)
            {
                // StaffID is copied raw, with no letter or prefix.
                teacher_id = behaviour.TeacherIds[0];
            }

            if (behaviour.BehaviourTypes.Count > 0)
            {
                type = behaviour.BehaviourTypes[0];
            }
            xwriter.WriteStartElement("DtBehaviourNeg");
            // For behaviour Id 55 the ID is "n", the prefix, "n#" and "55"; every student of one
            // record gets this same BehaviourID.
            xwriter.WriteElementString("BehaviourID", "n" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + "n#" + behaviour.Id);
            xwriter.WriteElementString("StudentID", "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student_id);
            xwriter.WriteElementString("StaffID", teacher_id);
            // The zeros in the pattern are literal, so the time always reads as midnight; the
            // separators follow the current culture.
            xwriter.WriteElementString("Date", (!behaviour.Date.HasValue) ? string.Empty : behaviour.Date.Value.ToString("dd/MM/yyyy 00:00:00"));
            xwriter.WriteElementString("Type", type);
            xwriter.WriteElementString("Location", behaviour.Location);
            xwriter.WriteElementString("Time", behaviour.Time);
            xwriter.WriteElementString("Description", behaviour.Description);
            xwriter.WriteElementString("Outcome", behaviour.Outcome);
            xwriter.WriteElementString("Status", behaviour.Status);
            xwriter.WriteElementString("Activity", behaviour.Activity);
            xwriter.WriteElementString("Points", behaviour.Points.ToString());
            xwriter.WriteEndElement();
        }
        
        /// <summary>
        /// Each negative record is written once per student id, or, when it has no student ids,
        /// once for its first UPN.
        /// </summary>
        public void WriteBehaviourNegative(List<FrogExtractorLibrary.Data.Behaviours.Negative> behaviours, Extract extract, XmlTextWriter xwriter)
        {

            foreach (FrogExtractorLibrary.Data.Behaviours.Negative behaviour in behaviours)
            {
                // A record with three student ids produces three DtBehaviourNeg rows through the
                // single-row writer.
                if (behaviour.StudentIds.Count > 0)
                {
                    foreach (string student_id in behaviour.StudentIds)
                    {
                        WriteBehaviourNegativeSingle(behaviour, extract, xwriter, student_id);
                    }
                }

                else
                {
                    // The fallback row identifies the student by UPN instead of a student ID.
                    string student_upn = string.Empty;
                    string teacher_id = string.Empty;
                    string type = string.Empty;

                    if (behaviour.StudentUPNs.Count > 0)
                    {
                        student_upn = behaviour.StudentUPNs[0];
                    }

                    if (behaviour.TeacherIds.Count > 0)
                    {
                        teacher_id = behaviour.TeacherIds[0];
                    }

                    if (behaviour.BehaviourTypes.Count > 0)
                    {
                        type = behaviour.BehaviourTypes[0];
                    }

                    // A record with neither student ids nor a non-empty first UPN writes nothing.
                    if (!string.IsNullOrEmpty(student_upn))
                    {

                        xwriter.WriteStartElement("DtBehaviourNeg");
                        // The fallback BehaviourID omits the "n#" part used by the per-student
                        // rows.
                        xwriter.WriteElementString("BehaviourID", "n" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.Id);

                        if (!string.IsNullOrEmpty(student_upn))
                        {
                            xwriter.WriteElementString("StudentUPN", student_upn);
                        }

                        xwriter.WriteElementString("StaffID", teacher_id);
                        xwriter.WriteElementString("Date", (!behaviour.Date.HasValue) ? string.Empty : behaviour.Date.Value.ToString("dd/MM/yyyy 00:00:00"));
                        xwriter.WriteElementString("Type", type);
                        xwriter.WriteElementString("Location", behaviour.Location);
                        xwriter.WriteElementString("Time", behaviour.Time);
                        xwriter.WriteElementString("Description", behaviour.Description);
                        xwriter.WriteElementString("Outcome", behaviour.Outcome);
                        xwriter.WriteElementString("Status", behaviour.Status);
                        xwriter.WriteElementString("Activity", behaviour.Activity);
                        // Only fallback rows carry a Positive element, "0" here and "1" in the
                        // positive writer.
                        xwriter.WriteElementString("Positive", "0");
                        xwriter.WriteElementString("Points", behaviour.Points.ToString());
                        xwriter.WriteEndElement();
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes one DtBehaviourPos row for one student of a positive behaviour record, using only
        /// the first teacher id and the first behaviour type.
        /// </summary>
        private void WriteBehaviourPositiveSingle(FrogExtractorLibrary.Data.Behaviours.Positive behaviour, Extract extract, XmlTextWriter xwriter, string student_id)
        {
            string teacher_id = string.Empty;
            string type = string.Empty;

            if (behaviour.TeacherIds.Count > 0)
            {
                teacher_id = behaviour.TeacherIds[0];
            }

            if (behaviour.BehaviourTypes.Count > 0)
            {
                type = behaviour.BehaviourTypes[0];
            }

            xwriter.WriteStartElement("DtBehaviourPos");
            // For behaviour Id 55 the ID is "p", the prefix, "p#" and "55", shared by every
            // student of the record.
            xwriter.WriteElementString("BehaviourID", "p" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + "p#" + behaviour.Id);
            xwriter.WriteElementString("StudentID", "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student_id);
            xwriter.WriteElementString("StaffID", teacher_id);
            // Per-student positive rows put Points before Description and add an Award element, an
            // order that differs from the fallback row below.
            xwriter.WriteElementString("Points", behaviour.Points.ToString());
            xwriter.WriteElementString("Description", behaviour.Description);
            xwriter.WriteElementString("Date", (!behaviour.Date.HasValue) ? string.Empty : behaviour.Date.Value.ToString("dd/MM/yyyy 00:00:00"));
            xwriter.WriteElementString("Activity", behaviour.Activity);
            xwriter.WriteElementString("Award", behaviour.Award);
            xwriter.WriteElementString("Type", type);
            xwriter.WriteEndElement();
        }
        
        /// <summary>
        /// Each positive record is written once per student id, or, when it has no student ids,
        /// once for its first non-empty UPN.
        /// </summary>
        public void WriteBehaviourPositive(List<FrogExtractorLibrary.Data.Behaviours.Positive> behaviours, Extract extract, XmlTextWriter xwriter)
        {

            foreach (FrogExtractorLibrary.Data.Behaviours.Positive behaviour in behaviours)
            {
                if (behaviour.StudentIds.Count > 0)
                {
                    foreach (string student_id in behaviour.StudentIds)
                    {
                        WriteBehaviourPositiveSingle(behaviour, extract, xwriter, student_id);
                    }
                }

                else
                {
                    string student_upn = string.Empty;
                    string teacher_id = string.Empty;
                    string type = string.Empty;

                    if (behaviour.StudentUPNs.Count > 0)
                    {
                        student_upn = behaviour.StudentUPNs[0];
                    }

                    if (behaviour.TeacherIds.Count > 0)
                    {
                        teacher_id = behaviour.TeacherIds[0];
                    }

                    if (behaviour.BehaviourTypes.Count > 0)
                    {
                        type = behaviour.BehaviourTypes[0];
                    }

                    if (!string.IsNullOrEmpty(student_upn))
                    {

                        xwriter.WriteStartElement("DtBehaviourPos");
                        // The fallback BehaviourID omits the "p#" part used by the per-student
                        // rows.
                        xwriter.WriteElementString("BehaviourID", "p" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.Id);

                        if (!string.IsNullOrEmpty(student_upn))
                        {
                            xwriter.WriteElementString("StudentUPN", student_upn);
                        }

                        xwriter.WriteElementString("StaffID", teacher_id);
                        xwriter.WriteElementString("Date", (!behaviour.Date.HasValue) ? string.Empty : behaviour.Date.Value.ToString("dd/MM/yyyy 00:00:00"));
                        xwriter.WriteElementString("Type", type);
                        // Fallback positive rows use the same element set as negative fallback
                        // rows, with Location, Time and Status left empty.
                        xwriter.WriteElementString("Location", string.Empty);
                        xwriter.WriteElementString("Time", string.Empty);
                        xwriter.WriteElementString("Description", behaviour.Description);
                        // Outcome carries the Award value so the row fits the shared layout.
                        xwriter.WriteElementString("Outcome", behaviour.Award);
                        xwriter.WriteElementString("Status", string.Empty);
                        xwriter.WriteElementString("Activity", behaviour.Activity);
                        xwriter.WriteElementString("Positive", "1");
                        xwriter.WriteElementString("Points", behaviour.Points.ToString());
                        xwriter.WriteEndElement();
                    }
                }
            }
        }
        
        /// <summary>
        /// One DtAspects element per aspect; aspects with an empty Id are skipped.
        /// </summary>
        public void WriteAssessmentAspects(List<FrogExtractorLibrary.Data.Assessment.Aspect> aspects, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Assessment.Aspect asp in aspects) {
                if (!string.IsNullOrEmpty(asp.Id)) {
                    xwriter.WriteStartElement("DtAspects");
                    xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + asp.Id);
                    xwriter.WriteElementString("Name", asp.Name);
                    xwriter.WriteElementString("Description", asp.Description);
                    xwriter.WriteEndElement();
                }
            }
        }
        
        /// <summary>
        /// One DtResult element per result that passes the check below; any other result is left
        /// out.
        /// </summary>
        public void WriteAssessmentResults(List<FrogExtractorLibrary.Data.Assessment.Result> results, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Assessment.Result res in results) {
                // A result is written only if Id, StudentId and AspectId are non-empty and Date
                // has a value other than DateTime.MinValue; a result lacking any of these is
                // skipped.
                if ((!string.IsNullOrEmpty(res.Id) && !string.IsNullOrEmpty(res.StudentId)) && (!string.IsNullOrEmpty(res.AspectId) && res.Date.HasValue && (res.Date.Value != DateTime.MinValue))) {
                    xwriter.WriteStartElement("DtResult");
                    xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + res.Id);
                    xwriter.WriteElementString("StudentId", "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + res.StudentId);
                    xwriter.WriteElementString("AspectId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + res.AspectId);
                    if (!string.IsNullOrEmpty(res.ResultSetId)) {
                        // An empty ResultSetId gives an empty ResultsetId element instead of the
                        // prefix alone.
                        xwriter.WriteElementString("ResultsetId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + res.ResultSetId);
                    }
                    else {
                        xwriter.WriteElementString("ResultsetId", string.Empty);
                    }
                    xwriter.WriteElementString("Label", res.Label);
                    xwriter.WriteElementString("Value", res.Value);
                    xwriter.WriteElementString("Description", res.Description);
                    // Result dates are written as day, month and year only, with no time part.
                    xwriter.WriteElementString("Date", res.Date.Value.ToString("dd/MM/yyyy"));
                    xwriter.WriteEndElement();
                }
            }
        }
        
        /// <summary>
        /// One DtResultsets element per result set with a non-empty Id.
        /// </summary>
        public void WriteAssessmentResultsets(List<FrogExtractorLibrary.Data.Assessment.Resultset> resultsets, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Assessment.Resultset rs in resultsets) {
                if (!string.IsNullOrEmpty(rs.Id)) {
                    xwriter.WriteStartElement("DtResultsets");
                    xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + rs.Id);
                    xwriter.WriteElementString("Name", rs.Name);
                    // EndDate is considered only when StartDate is usable, so a result set with an
                    // end but no start gets both elements empty.
                    if (rs.StartDate.HasValue && (rs.StartDate.Value != DateTime.MinValue)) {
                        xwriter.WriteElementString("StartDate", rs.StartDate.Value.ToString("dd/MM/yyyy"));
                        if (rs.EndDate.HasValue && (rs.EndDate.Value != DateTime.MinValue)) {
                            xwriter.WriteElementString("EndDate", rs.EndDate.Value.ToString("dd/MM/yyyy"));
                        }
                        else {
                            xwriter.WriteElementString("EndDate", string.Empty);
                        }
                    }
                    else {
                        xwriter.WriteElementString("StartDate", string.Empty);
                        xwriter.WriteElementString("EndDate", string.Empty);
                    }
                    xwriter.WriteEndElement();
                }
            }
        }
        
        public void WriteAssessmentMarkSheets(List<FrogExtractorLibrary.Data.Assessment.MarkSheet> marksheets, Extract extract, XmlTextWriter xwriter) {
        }
        
        public void WriteAssessmentGroups(List<FrogExtractorLibrary.Data.Assessment.Group> groups, Extract extract, XmlTextWriter xwriter) {
        }
        
        /// <summary>
        /// Registration and lesson codes are written into the same DtLessonCodes layout, told apart
        /// by the ID suffix and the IsLesson element.
        /// </summary>
        public void WriteAttendanceCodes(List<FrogExtractorLibrary.Data.Attendance.Code> codes, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Attendance.Code code in codes) {
                xwriter.WriteStartElement("DtLessonCodes");
                // The suffix keeps IDs distinct when a registration code and a lesson code share
                // an Id: Id "A" gives the prefix, "A" and "#Lesson" for a lesson code, and "#Reg"
                // for a registration code.
                if (code.IsLesson) {
                    xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + code.Id + "#Lesson");
                }
                else {
                    xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + code.Id + "#Reg");
                }
                xwriter.WriteElementString("Type", "Code");
                xwriter.WriteElementString("Description", code.Description);
                // Positive carries the ToString of StatisticalMeaningId for the code.
                xwriter.WriteElementString("Positive", code.StatisticalMeaningId().ToString());
                xwriter.WriteElementString("Mark", code.Mark.ToString());
                // IsLesson uses plain ToString, giving "True" or "False".
                xwriter.WriteElementString("IsLesson", code.IsLesson.ToString());
                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// Marks without a student id or a date are skipped.
        /// </summary>
        public void WriteAttendanceRegistration(List<FrogExtractorLibrary.Data.Attendance.Registration> reg_marks, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Attendance.Registration rm in reg_marks) {
                if (!string.IsNullOrEmpty(rm.StudentId) && rm.Date.HasValue) {
                    xwriter.WriteStartElement("DtAttendanceReg");
                    xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + rm.Id);
                    xwriter.WriteElementString("StudentID", "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + rm.StudentId);
                    // The filter above already needs a date, so the empty branch of this
                    // expression is never taken here.
                    xwriter.WriteElementString("Date", (!rm.Date.HasValue) ? string.Empty : rm.Date.Value.ToString("dd/MM/yyyy HH:mm:ss"));
                    xwriter.WriteElementString("AMPM", rm.AMPM.ToString());
                    xwriter.WriteElementString("Mark", rm.Mark.ToString());
                    xwriter.WriteEndElement();
                }
            }
        }
        
        /// <summary>
        /// Marks without a student id or a timetable instance id are skipped.
        /// </summary>
        public void WriteAttendanceLesson(List<FrogExtractorLibrary.Data.Attendance.Lesson> lesson_marks, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.Attendance.Lesson lm in lesson_marks) {
                if (!string.IsNullOrEmpty(lm.StudentId) && !string.IsNullOrEmpty(lm.TimetableInstanceId)) {
                    xwriter.WriteStartElement("DtAttendanceLessons");
                    xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + lm.Id);
                    xwriter.WriteElementString("StudentID", "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + lm.StudentId);
                    // PeriodInstanceID takes the same form as PeriodInstance_ID in
                    // WriteTimetableInstances, linking each mark to its period instance.
                    xwriter.WriteElementString("PeriodInstanceID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + lm.TimetableInstanceId);
                    xwriter.WriteElementString("Mark", lm.Mark.ToString());
                    xwriter.WriteEndElement();
                }
            }
        }
        
        public void WriteAttendanceSummaries(List<FrogExtractorLibrary.Data.Attendance.Summary> summaries, Extract extract, XmlTextWriter xwriter) {
        }
        
        /// <summary>
        /// One ExamTimetable element per entry, with no filtering of empty fields.
        /// </summary>
        public void WriteExamTimetables(List<FrogExtractorLibrary.Data.ExamTimetable> exam_timetables, Extract extract, XmlTextWriter xwriter) {
            foreach (FrogExtractorLibrary.Data.ExamTimetable et in exam_timetables) {
                xwriter.WriteStartElement("ExamTimetable");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + et.Id);
                xwriter.WriteElementString("StudentId", "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + et.StudentId);
                xwriter.WriteElementString("ExamName", et.ExamName);
                xwriter.WriteElementString("ExamNumber", et.ExamNumber.ToString());
                // ExamDate is always formatted, including a time of day, unlike the date-only
                // results.
                xwriter.WriteElementString("ExamDate", et.ExamDate.ToString("dd/MM/yyyy HH:mm:ss"));
                xwriter.WriteElementString("Duration", et.Duration.ToString());
                xwriter.WriteElementString("Board", et.Board);
                xwriter.WriteElementString("Level", et.Level);
                xwriter.WriteElementString("ComponentId", et.ComponentId);
                xwriter.WriteElementString("ComponentName", et.ComponentName);
                xwriter.WriteEndElement();
            }
        }
        
        /// <summary>
        /// Creates the gateway on the first call and returns that same object afterwards; the
        /// controller passed to later calls is ignored, so the first caller's controller serves
        /// every writer.
        /// </summary>
        public static ExtractorGateway Instance(Controller controller) {
            if (instance == null) {
                instance = new ExtractorGateway(controller);
            }
            return instance;
        }
    }
}
