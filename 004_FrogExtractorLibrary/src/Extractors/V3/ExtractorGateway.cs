/*
 * Writes a school's extracted records into an XML document through a caller-supplied
 * XmlTextWriter, one section per public method. BasicInfo writes the header and configuration
 * block. Separate methods then write students, staff, parents, groups with their members, subjects
 * and rooms. The admin, address, gradeset, timetable, behaviour, assessment, attendance and exam
 * methods write nothing. Most records get an ID attribute made of a one-letter type code, the
 * result of the school's FrogIDPrefix and the MIS id, and cross-references are built the same way
 * so they match the records they point to. One shared instance, created by Instance, keeps the
 * controller whose IncludeFrogPrefix flag feeds every ID, and OpenUsers leaves Users open until
 * CloseUsers ends it.
 */
using System;
using System.Linq;
using System.Xml;
using System.Collections.Generic;
using System.Security.Cryptography;
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Users.Relationships;
using FrogExtractorLibrary.Data.Attendance;
using FrogExtractorLibrary.Data.Assessment;
using FrogExtractorLibrary.Data.Groups.Members;
using FrogExtractorLibrary.Data.Behaviours;
using FrogExtractorLibrary.Extractors;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Extractors.V3
{
    /// <summary>
    /// Class for handling the connection between data and the chosen extract method.
    /// </summary>
    public class ExtractorGateway : IExtractorGateway
    {
        /// <summary>
        /// Set lazily by Instance and never reset, so every caller in the process shares one
        /// gateway and the controller it was created with.
        /// </summary>
        private static ExtractorGateway instance;
        /// <summary>
        /// Read on every ID the writers build, for its IncludeFrogPrefix flag; BasicInfo does not
        /// use this field, because its own controller parameter shadows it.
        /// </summary>
        private Controller controller;

        #region Constructor
        /// <summary>
        /// Private, so instances can only come from Instance, which keeps the single shared object.
        /// </summary>
        private ExtractorGateway(Controller controller)
        {
            this.controller = controller;
        }
        #endregion

        #region Data handling
        /// <summary>
        /// Flag telling the extract whether to separate the output files by type instead of writing one file.
        /// </summary>
        /// <returns>Boolean of true if the files should be separated</returns>
        public bool ExtractAsMultipleFiles()
        {
            // Constant for this gateway, whatever the school's settings are.
            return false;
        }

        /// <summary>
        /// Outputs the basic info section of the extract
        /// </summary>
        /// <param name="xwriter">XML writer object to output to</param>
        /// <param name="controller">Controller for the extract</param>
        /// <param name="extract">The data to be output</param>
        /// <param name="schedule">The schedule the extract was triggered by</param>
        /// <param name="extract_type">The extract type being ran</param>
        public void BasicInfo(XmlTextWriter xwriter, Controller controller, Extract extract, SchoolSchedule schedule, ExtractType extract_type)
        {
            // This opens MISData and Info, but only Info's children are closed here. Both stay
            // open when the method returns: the caller closes Info before the other sections are
            // written and MISData after them.
            xwriter.WriteStartElement("MISData");

            // Info
            xwriter.WriteStartElement("Info");

            // School
            xwriter.WriteStartElement("School");
            // The four School values come straight from extract.School, with ToString applied only
            // to the Guid.
            xwriter.WriteElementString("LEACode", extract.School.LACode);
            xwriter.WriteElementString("Name", extract.School.Name);
            xwriter.WriteElementString("Code", extract.School.SchoolCode);
            xwriter.WriteElementString("Guid", extract.School.Guid.ToString());
            xwriter.WriteEndElement(); // School

            // MIS
            xwriter.WriteStartElement("MIS");
            // Here controller is the method parameter, not the stored field; its Name is written
            // both under MIS and under Extract.
            xwriter.WriteElementString("Name", controller.Name());
            // Version, OS, OSMajorVersion, OSMinorVersion and Language are always written empty;
            // only Name, IP, MachineName and IsManual carry values in the MIS block.
            xwriter.WriteElementString("Version", string.Empty);
            xwriter.WriteElementString("OS", string.Empty);
            xwriter.WriteElementString("OSMajorVersion", string.Empty);
            xwriter.WriteElementString("OSMinorVersion", string.Empty);
            xwriter.WriteElementString("Language", string.Empty);
            // The IP text comes from the controller; Environment.MachineName on the next line is
            // the name of the machine running the extract.
            xwriter.WriteElementString("IP", controller.LocalIPAddress());
            xwriter.WriteElementString("MachineName", Environment.MachineName);
            // IsManual is written with plain ToString and is not lower-cased, unlike the
            // Configuration values below; SSL further down is treated the same way.
            xwriter.WriteElementString("IsManual", schedule.IsManual.ToString());
            xwriter.WriteEndElement(); // MIS

            // Extract
            xwriter.WriteStartElement("Extract");
            xwriter.WriteElementString("Name", controller.Name());
            xwriter.WriteElementString("Version", controller.Version());
            // DateStart is always empty, so only the end time is recorded.
            xwriter.WriteElementString("DateStart", string.Empty);
            // DateEnd is the local time at which BasicInfo runs, formatted with the current
            // culture's default pattern, so its text depends on the machine's regional settings.
            xwriter.WriteElementString("DateEnd", DateTime.Now.ToString());
            xwriter.WriteElementString("FrogServer", extract.School.FrogServer);
            xwriter.WriteElementString("AcademicYear", extract.School.AcademicYear);
            xwriter.WriteElementString("SSL", extract.School.SSL.ToString());
            // ManualExtract is the fixed text "False" whatever the schedule says; the schedule's
            // own IsManual value appears only under MIS.
            xwriter.WriteElementString("ManualExtract", "False");

            // Config
            xwriter.WriteStartElement("Configuration");
            {
                // Users
                xwriter.WriteStartElement("Users");
                {
                    // Students
                    xwriter.WriteStartElement("Students");
                    // Each configuration value is passed through ToString and then ToLower, so a
                    // bool true is written "true" rather than "True"; the same pattern runs
                    // through every entry down to Rooms.
                    xwriter.WriteElementString("Active", extract.School.Settings.Extract.Users.Students.Active.ToString().ToLower());
                    xwriter.WriteElementString("Pre", extract.School.Settings.Extract.Users.Students.Pre.ToString().ToLower());
                    xwriter.WriteElementString("DualReg", extract.School.Settings.Extract.Users.Students.DualReg.ToString().ToLower());
                    xwriter.WriteElementString("Guest", extract.School.Settings.Extract.Users.Students.Guest.ToString().ToLower());
                    xwriter.WriteEndElement(); // Students

                    // Teachers
                    xwriter.WriteStartElement("Staff");
                    xwriter.WriteElementString("Teaching", extract.School.Settings.Extract.Users.Staff.Teaching.ToString().ToLower());
                    xwriter.WriteElementString("PreAdminTeaching", extract.School.Settings.Extract.Users.Staff.PreAdminTeaching.ToString().ToLower());
                    xwriter.WriteElementString("NonTeaching", extract.School.Settings.Extract.Users.Staff.NonTeaching.ToString().ToLower());
                    xwriter.WriteElementString("PreAdminNonTeaching", extract.School.Settings.Extract.Users.Staff.PreAdminNonTeaching.ToString().ToLower());
                    xwriter.WriteEndElement(); // Staff

                    // Parents
                    xwriter.WriteElementString("Parents", extract.School.Settings.Extract.Users.Parents.ToString().ToLower());
                }
                xwriter.WriteEndElement(); // Users

                // Groups
                xwriter.WriteStartElement("Groups");
                xwriter.WriteElementString("Teaching", extract.School.Settings.Extract.Groups.Teaching.ToString().ToLower());
                xwriter.WriteElementString("Registration", extract.School.Settings.Extract.Groups.Registration.ToString().ToLower());
                xwriter.WriteElementString("Year", extract.School.Settings.Extract.Groups.Year.ToString().ToLower());
                xwriter.WriteElementString("House", extract.School.Settings.Extract.Groups.House.ToString().ToLower());
                xwriter.WriteElementString("Other", extract.School.Settings.Extract.Groups.Other.ToString().ToLower());
                xwriter.WriteStartElement("Members");
                // Members reads GroupMembers, a separate settings object from the Groups flags
                // above, so the two sets of five flags can differ from each other.
                xwriter.WriteElementString("Teaching", extract.School.Settings.Extract.GroupMembers.Teaching.ToString().ToLower());
                xwriter.WriteElementString("Registration", extract.School.Settings.Extract.GroupMembers.Registration.ToString().ToLower());
                xwriter.WriteElementString("Year", extract.School.Settings.Extract.GroupMembers.Year.ToString().ToLower());
                xwriter.WriteElementString("House", extract.School.Settings.Extract.GroupMembers.House.ToString().ToLower());
                xwriter.WriteElementString("Other", extract.School.Settings.Extract.GroupMembers.Other.ToString().ToLower());
                xwriter.WriteEndElement(); // Members
                xwriter.WriteEndElement(); // Groups

                // Subject
                xwriter.WriteStartElement("Subjects");
                xwriter.WriteElementString("Active", extract.School.Settings.Extract.Subjects.Active.ToString().ToLower());
                xwriter.WriteElementString("Full", extract.School.Settings.Extract.Subjects.Full.ToString().ToLower());
                xwriter.WriteEndElement(); // Subjects

                // Room
                xwriter.WriteElementString("Rooms", extract.School.Settings.Extract.Rooms.ToString().ToLower());
            }
            // Configuration closes inside Extract, so it is the last child of Extract.
            xwriter.WriteEndElement(); // Configuration

            xwriter.WriteEndElement(); // Extract

        }

        /// <summary>
        /// Writes nothing, so this gateway produces no admin wrapper; CloseAdmin is likewise empty,
        /// and the two stay in step.
        /// </summary>
        public void OpenAdmin(Extract extract, XmlTextWriter xwriter)
        {
            // Do nothing
        }

        public void CloseAdmin(Extract extract, XmlTextWriter xwriter)
        {
            // Do nothing
        }

        /// <summary>
        /// Academic years are not written; the year only appears as the AcademicYear element in
        /// BasicInfo.
        /// </summary>
        public void WriteAcademicYears(List<Data.Admin.AcademicYear> academic_years, Extract extract, XmlTextWriter xwriter)
        {
            // Do nothing
        }

        public void OpenUsers(Extract extract, XmlTextWriter xwriter)
        {
            // Left open on return, so whatever is written before CloseUsers lands inside Users.
            xwriter.WriteStartElement("Users");
        }

        public void CloseUsers(Extract extract, XmlTextWriter xwriter)
        {
            // WriteEndElement ends the innermost open element, so this closes Users only when
            // every element opened since OpenUsers has been closed; each writer in this class
            // closes its own elements.
            xwriter.WriteEndElement(); // Users
        }

        /// <summary>
        /// Removes every full stop and both round brackets and keeps all other characters, spaces
        /// included; for example "St. John (Jr)" becomes "St John Jr". Null and empty input come
        /// back unchanged, because calling Replace on null would throw.
        /// </summary>
        private string ParseName(string name)
        {
            if (!String.IsNullOrEmpty(name))
            {
                name = name.Replace(".", "");
                name = name.Replace("(", "");
                name = name.Replace(")", "");
            }

            return name;
        }

        /// <summary>
        /// Writes all the students collected to the file
        /// </summary>
        /// <param name="extract">The data to be output</param>
        /// <param name="xwriter">XML writer object to output to</param>
        public void WriteStudents(Extract extract, XmlTextWriter xwriter)
        {
            // All five student collections are written as siblings inside one Students element
            // with no wrapper per category, in the order active, dual registration, guest,
            // leavers, pre; unlike WriteStaff, the category cannot be seen from the element
            // structure.
            xwriter.WriteStartElement("Students");

            // Active Students
            Students(extract.StudentsActive, extract, xwriter);

            // Dual Registration Students
            Students(extract.StudentsDualReg, extract, xwriter);

            // Guest Students
            Students(extract.StudentsGuest, extract, xwriter);

            // Leavers
            Students(extract.StudentsLeavers, extract, xwriter);

            // Pre Students
            Students(extract.StudentsPre, extract, xwriter);

            xwriter.WriteEndElement(); // Students
        }

        /// <summary>
        /// Writes one Student element per dictionary value, in the dictionary's enumeration order;
        /// the keys are not read. An empty dictionary writes nothing, not even a wrapper.
        /// </summary>
        private void Students(Dictionary<string, Data.Users.Student> students, Extract extract, XmlTextWriter xwriter)
        {
            string frog_id = string.Empty;

            foreach (Data.Users.Student student in students.Values.ToList())
            {
                string gender = string.Empty;
                // Only Male and Female map to text; any other Gender value leaves the Gender
                // element empty.
                if (student.Gender == Data.Users.Gender.Male)
                {
                    gender = "male";
                }
                else if (student.Gender == Data.Users.Gender.Female)
                {
                    gender = "female";
                }

                // The ID is "s", then whatever FrogIDPrefix returns for the controller's
                // IncludeFrogPrefix flag, then the MIS id; a prefix of "AB" and an Id of "1042"
                // give "sAB1042". Group member lists and parent relationships build student
                // references in the same form, so all three must change together.
                frog_id = "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student.Id;

                xwriter.WriteStartElement("Student");
                xwriter.WriteAttributeString("ID", frog_id);
                // Status is the plain ToString of the student's Status value.
                xwriter.WriteAttributeString("Status", student.Status.ToString());
                xwriter.WriteElementString("MISId", student.Id);
                xwriter.WriteElementString("ForenameLegal", ParseName(student.LegalForename));
                xwriter.WriteElementString("ForenameChosen", ParseName(student.ChosenForename));
                xwriter.WriteElementString("Middlename", ParseName(student.MiddleName));
                xwriter.WriteElementString("SurnameLegal", ParseName(student.LegalSurname));
                xwriter.WriteElementString("SurnameChosen", ParseName(student.ChosenSurname));
                // DateTime.MinValue is treated as no date, and an empty DOB element is still
                // written, so every Student has the same children. Set dates use the current
                // culture's short date pattern.
                if (student.DateOfBirth != DateTime.MinValue)
                {
                    xwriter.WriteElementString("DOB", student.DateOfBirth.ToShortDateString());
                }
                else
                {
                    xwriter.WriteElementString("DOB", string.Empty);
                }
                xwriter.WriteElementString("Gender", gender);
                // The same MinValue rule as DOB, applied to the admission date.
                if (student.DateOfAdmission != DateTime.MinValue)
                {
                    xwriter.WriteElementString("DOA", student.DateOfAdmission.ToShortDateString());
                }
                else
                {
                    xwriter.WriteElementString("DOA", string.Empty);
                }
                // UPN, ULN and admission number are written as they are, without ParseName.
                xwriter.WriteElementString("UPN", student.UPN);
                xwriter.WriteElementString("ULN", student.ULN);
                xwriter.WriteElementString("ADDNO", student.AdmissionNumber);
                xwriter.WriteEndElement(); // Student
            }

        }

        /// <summary>
        /// Writes all the staff collected to the file
        /// </summary>
        /// <param name="extract">The data to be output</param>
        /// <param name="xwriter">XML writer object to output to</param>
        public void WriteStaff(Extract extract, XmlTextWriter xwriter)
        {
            // Unlike students, staff are split by wrapper: each helper call opens its own element,
            // so Staff holds two Teachers elements (teaching, then pre-admin teaching), two
            // NonTeachers elements and one SupplyTeachers. Each is written even when its
            // dictionary is empty.
            xwriter.WriteStartElement("Staff");

            // Teaching Staff
            Teachers(extract.StaffTeaching, extract, xwriter);

            // Pre Admin Teaching Staff
            Teachers(extract.StaffPreAdminTeaching, extract, xwriter);

            // Non Teaching Staff
            NonTeachers(extract.StaffNonteaching, extract, xwriter);

            // Pre Admin Non Teaching Staff
            NonTeachers(extract.StaffPreAdminNonteaching, extract, xwriter);

            // Supply Teachers
            SupplyTeachers(extract.StaffSupply, extract, xwriter);

            xwriter.WriteEndElement(); // Staff
        }

        /// <summary>
        /// Teaching and pre-admin teaching staff share this writer and so the same "t" ID code; the
        /// ID alone does not show which dictionary a teacher came from.
        /// </summary>
        private void Teachers(Dictionary<string, Data.Users.Staff> staffs, Extract extract, XmlTextWriter xwriter)
        {
            string frog_id = string.Empty;
            string gender = string.Empty;

            xwriter.WriteStartElement("Teachers");

            foreach (Data.Users.Staff staff in staffs.Values.ToList())
            {
                // "t" plus the prefix plus the staff id, the same form used for the teacher
                // references inside teaching and registration groups, so those references resolve
                // to these records.
                frog_id = "t" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + staff.Id;
                // gender is declared outside the loop, so it is reset here for each person;
                // without the reset, a staff member with a Gender other than Male or Female would
                // inherit the previous person's text.
                gender = string.Empty;

                if (staff.Gender == Data.Users.Gender.Male)
                {
                    gender = "male";
                }
                else if (staff.Gender == Data.Users.Gender.Female)
                {
                    gender = "female";
                }

                xwriter.WriteStartElement("Teacher");
                xwriter.WriteAttributeString("ID", frog_id);
                xwriter.WriteAttributeString("Status", staff.Status.ToString());
                xwriter.WriteElementString("MISId", staff.Id);
                // Title is written unaltered; only the name parts pass through ParseName.
                xwriter.WriteElementString("Title", staff.Title);
                xwriter.WriteElementString("ForenameLegal", ParseName(staff.LegalForename));
                xwriter.WriteElementString("ForenameChosen", ParseName(staff.ChosenForename));
                xwriter.WriteElementString("Middlename", ParseName(staff.MiddleName));
                xwriter.WriteElementString("SurnameLegal", ParseName(staff.LegalSurname));
                xwriter.WriteElementString("SurnameChosen", ParseName(staff.ChosenSurname));
                if (staff.DateOfBirth != DateTime.MinValue)
                {
                    xwriter.WriteElementString("DOB", staff.DateOfBirth.ToShortDateString());
                }
                else
                {
                    xwriter.WriteElementString("DOB", string.Empty);
                }
                xwriter.WriteElementString("Gender", gender);
                xwriter.WriteElementString("StaffCode", staff.StaffCode);
                xwriter.WriteElementString("TeachingNumber", staff.TeachingNumber);
                xwriter.WriteEndElement(); // Teacher
            }

            xwriter.WriteEndElement(); // Teachers
        }

        /// <summary>
        /// Same layout as Teachers, but under NonTeachers and NonTeacher with the "n" ID code;
        /// TeachingNumber is still written.
        /// </summary>
        private void NonTeachers(Dictionary<string, Data.Users.Staff> staffs, Extract extract, XmlTextWriter xwriter)
        {
            string frog_id = string.Empty;
            string gender = string.Empty;

            xwriter.WriteStartElement("NonTeachers");

            foreach (Data.Users.Staff staff in staffs.Values.ToList())
            {
                // The "n" code means a non-teaching record and a teacher record with the same MIS
                // id still get different IDs.
                frog_id = "n" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + staff.Id;
                gender = string.Empty;

                if (staff.Gender == Data.Users.Gender.Male)
                {
                    gender = "male";
                }
                else if (staff.Gender == Data.Users.Gender.Female)
                {
                    gender = "female";
                }

                xwriter.WriteStartElement("NonTeacher");
                xwriter.WriteAttributeString("ID", frog_id);
                xwriter.WriteAttributeString("Status", staff.Status.ToString());
                xwriter.WriteElementString("MISId", staff.Id);
                xwriter.WriteElementString("Title", staff.Title);
                xwriter.WriteElementString("ForenameLegal", ParseName(staff.LegalForename));
                xwriter.WriteElementString("ForenameChosen", ParseName(staff.ChosenForename));
                xwriter.WriteElementString("Middlename", ParseName(staff.MiddleName));
                xwriter.WriteElementString("SurnameLegal", ParseName(staff.LegalSurname));
                xwriter.WriteElementString("SurnameChosen", ParseName(staff.ChosenSurname));
                if (staff.DateOfBirth != DateTime.MinValue)
                {
                    xwriter.WriteElementString("DOB", staff.DateOfBirth.ToShortDateString());
                }
                else
                {
                    xwriter.WriteElementString("DOB", string.Empty);
                }
                xwriter.WriteElementString("Gender", gender);
                xwriter.WriteElementString("StaffCode", staff.StaffCode);
                xwriter.WriteElementString("TeachingNumber", staff.TeachingNumber);
                xwriter.WriteEndElement(); // NonTeacher
            }

            xwriter.WriteEndElement(); // NonTeachers
        }

        /// <summary>
        /// Same layout as Teachers, under SupplyTeachers and SupplyTeacher, with the "y" ID code.
        /// </summary>
        private void SupplyTeachers(Dictionary<string, Data.Users.Staff> staffs, Extract extract, XmlTextWriter xwriter)
        {
            string frog_id = string.Empty;
            string gender = string.Empty;

            xwriter.WriteStartElement("SupplyTeachers");

            foreach (Data.Users.Staff staff in staffs.Values.ToList())
            {
                frog_id = "y" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + staff.Id;
                gender = string.Empty;

                if (staff.Gender == Data.Users.Gender.Male)
                {
                    gender = "male";
                }
                else if (staff.Gender == Data.Users.Gender.Female)
                {
                    gender = "female";
                }

                // No Status attribute is written for supply staff, unlike the other two staff
                // writers.
                xwriter.WriteStartElement("SupplyTeacher");
                xwriter.WriteAttributeString("ID", frog_id);
                xwriter.WriteElementString("MISId", staff.Id);
                xwriter.WriteElementString("Title", staff.Title);
                xwriter.WriteElementString("ForenameLegal", ParseName(staff.LegalForename));
                xwriter.WriteElementString("ForenameChosen", ParseName(staff.ChosenForename));
                xwriter.WriteElementString("Middlename", ParseName(staff.MiddleName));
                xwriter.WriteElementString("SurnameLegal", ParseName(staff.LegalSurname));
                xwriter.WriteElementString("SurnameChosen", ParseName(staff.ChosenSurname));
                if (staff.DateOfBirth != DateTime.MinValue)
                {
                    xwriter.WriteElementString("DOB", staff.DateOfBirth.ToShortDateString());
                }
                else
                {
                    xwriter.WriteElementString("DOB", string.Empty);
                }
                xwriter.WriteElementString("Gender", gender);
                xwriter.WriteElementString("StaffCode", staff.StaffCode);
                xwriter.WriteElementString("TeachingNumber", staff.TeachingNumber);
                xwriter.WriteEndElement(); // SupplyTeacher
            }

            xwriter.WriteEndElement(); // SupplyTeachers
        }

        /// <summary>
        /// Writes all the parents and their relationships collected to the file
        /// </summary>
        /// <param name="parents">List of the parents to output</param>
        /// <param name="relationships">List of the relationships to output</param>
        /// <param name="extract">The data to be output</param>
        /// <param name="xwriter">XML writer object to output to</param>
        public void WriteParents(Dictionary<string, Data.Users.Parent> parents, List<Parents> relationships, Extract extract, XmlTextWriter xwriter)
        {
            // Opens and closes Parents itself, and takes the parent records and the relationship
            // list as arguments rather than reading them from extract.
            xwriter.WriteStartElement("Parents");
            string frog_id = string.Empty;
            string relationship_frog_id = string.Empty;

            // Iterates the dictionary directly, without the ToList copy the other writers make, so
            // the dictionary must not be modified while this runs or enumeration throws.
            foreach (Data.Users.Parent parent in parents.Values)
            {
                // "p" plus the prefix plus the parent id; for example prefix "AB" and id "9" give
                // "pAB9".
                frog_id = "p" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + parent.Id;

                xwriter.WriteStartElement("Parent");
                xwriter.WriteAttributeString("ID", frog_id);
                // The id element is spelled MISID here and in the groups, subjects and rooms, but
                // MISId in student and staff records; consumers must match each spelling exactly.
                xwriter.WriteElementString("MISID", parent.Id);
                xwriter.WriteElementString("Title", parent.Title);
                xwriter.WriteElementString("ForenameLegal", ParseName(parent.LegalForename));
                xwriter.WriteElementString("ForenameChosen", ParseName(parent.ChosenForename));
                xwriter.WriteElementString("Middlename", ParseName(parent.MiddleName));
                xwriter.WriteElementString("SurnameLegal", ParseName(parent.LegalSurname));
                xwriter.WriteElementString("SurnameChosen", ParseName(parent.ChosenSurname));
                // Contact details are written as given, without ParseName.
                xwriter.WriteElementString("EmailHome", parent.HomeEmail);
                xwriter.WriteElementString("EmailWork", parent.WorkEmail);
                xwriter.WriteElementString("TelHome", parent.HomeTel);
                xwriter.WriteElementString("TelWork", parent.WorkTel);
                xwriter.WriteElementString("MobileHome", parent.HomeMobile);
                xwriter.WriteElementString("MobileWork", parent.WorkMobile);

                // Relationships
                xwriter.WriteStartElement("Relationships");
                // Each parent scans the whole relationship list for entries whose ParentId equals
                // its Id, so the work grows with parents times relationships. A relationship whose
                // parent is not in the dictionary is never written, and a parent with no matches
                // still gets an empty Relationships element. Every match shares one ParentId and
                // OrderBy is stable, so list order is kept.
                foreach (Parents r in relationships.Where(r => r.ParentId == parent.Id).OrderBy(r => r.ParentId))
                {
                    // Relationship IDs carry the prefix but no type letter.
                    relationship_frog_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + r.Id;
                    xwriter.WriteStartElement("Relationship");
                    xwriter.WriteAttributeString("ID", relationship_frog_id);
                    xwriter.WriteElementString("MISID", r.Id);
                    // Built exactly like a Student's ID attribute, so it points at a record from
                    // WriteStudents; it is written even if that child was not among the extracted
                    // students.
                    xwriter.WriteElementString("StudentId", "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + r.ChildId);
                    xwriter.WriteElementString("RType", r.RelationshipType.ToString());
                    // These flags use plain ToString and are not lower-cased.
                    xwriter.WriteElementString("Responsibility", r.ParentalResponsibililty.ToString());
                    xwriter.WriteElementString("CourtOrder", r.HasCourtOrder.ToString());
                    xwriter.WriteElementString("EmergencyContact", r.IsEmergencyContact.ToString());
                    xwriter.WriteEndElement(); // Relationship
                }
                xwriter.WriteEndElement(); // Relationships

                xwriter.WriteEndElement(); // Parent
            }

            xwriter.WriteEndElement(); // Parents
        }

        /// <summary>
        /// Writes all the groups collected to the file
        /// </summary>
        /// <param name="extract">The data to be output</param>
        /// <param name="xwriter">XML writer object to output to</param>
        public void WriteGroups(Extract extract, XmlTextWriter xwriter)
        {
            // Groups are written in this order: teaching, registration, house, year, other.
            xwriter.WriteStartElement("Groups");

            // Teaching Groups
            WriteGroupTeachers(extract, xwriter);

            // Registration Groups
            WriteGroupRegistration(extract, xwriter);

            // House Groups
            WriteGroupHouse(extract, xwriter);

            // Year Groups
            WriteGroupYear(extract, xwriter);

            // Other Groups
            WriteGroupOther(extract, xwriter);

            xwriter.WriteEndElement(); // Groups
        }

        /// <summary>
        /// Each teaching group gets its own ID, an optional subject reference, teacher references
        /// from TeacherIds and student references from extract.MembersTeaching.
        /// </summary>
        private void WriteGroupTeachers(Extract extract, XmlTextWriter xwriter)
        {
            xwriter.WriteStartElement("TeachingGroups");

            string frog_id = string.Empty;
            string teacher_frog_id = string.Empty;
            string student_frog_id = string.Empty;
            string subject_frog_id = string.Empty;

            foreach (Data.Groups.Teaching group in extract.GroupTeaching.Values.ToList())
            {
                // Reset for every group, so a group without a subject does not reuse the previous
                // group's subject reference.
                subject_frog_id = string.Empty;

                if (!String.IsNullOrEmpty(group.SubjectId))
                {
                    // Subject references are the prefix plus SubjectId with no type letter, the
                    // same form WriteSubjects gives its ID attribute; a null or empty SubjectId
                    // leaves the SubjectId element empty.
                    subject_frog_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.SubjectId;
                }

                // ID code "t" plus the prefix plus the group id; prefix "AB" and group "77" give
                // "tAB77".
                frog_id = "t" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.Id;
                xwriter.WriteStartElement("TeachingGroup");
                xwriter.WriteAttributeString("ID", frog_id);
                xwriter.WriteElementString("MISID", group.Id);
                xwriter.WriteElementString("Name", group.Name);
                xwriter.WriteElementString("Code", group.Code);
                xwriter.WriteElementString("Year", group.Year.ToString());
                xwriter.WriteElementString("SubjectId", subject_frog_id);

                // Teachers
                xwriter.WriteStartElement("Teachers");
                // Null or empty teacher ids are skipped; every other id, including any repeat,
                // becomes a "t" reference in the form Teachers writes.
                foreach (string teacher_id in group.TeacherIds)
                {
                    if (!String.IsNullOrEmpty(teacher_id))
                    {
                        teacher_frog_id = "t" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + teacher_id;
                        xwriter.WriteStartElement("Teacher");
                        xwriter.WriteAttributeString("ID", teacher_frog_id);
                        xwriter.WriteEndElement(); // Teacher
                    }
                    
                }
                xwriter.WriteEndElement(); // Teachers

                // Students
                xwriter.WriteStartElement("Students");
                // Members are looked up by group id; a group with no entry, or whose members all
                // have an empty UserId, still gets an empty Students element.
                if (extract.MembersTeaching.ContainsKey(group.Id))
                {
                    foreach (Data.Groups.Members.Teaching member in extract.MembersTeaching[group.Id])
                    {
                        if (!String.IsNullOrEmpty(member.UserId))
                        {
                            // The reference uses the same "s" form as WriteStudents and is not
                            // checked against the extracted students.
                            student_frog_id = "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.UserId;
                            xwriter.WriteStartElement("Student");
                            xwriter.WriteAttributeString("ID", student_frog_id);
                            xwriter.WriteEndElement(); // Student
                        }
                    }
                }
                xwriter.WriteEndElement(); // Students

                xwriter.WriteEndElement(); // TeachingGroup
            }

            xwriter.WriteEndElement(); // TeachingGroups
        }

        /// <summary>
        /// Registration groups follow the teaching-group layout without a SubjectId, using the "r"
        /// ID code and extract.MembersReg for students.
        /// </summary>
        private void WriteGroupRegistration(Extract extract, XmlTextWriter xwriter)
        {
            string frog_id = string.Empty;
            string teacher_frog_id = string.Empty;
            string student_frog_id = string.Empty;

            xwriter.WriteStartElement("RegGroups");

            foreach (Data.Groups.Registration group in extract.GroupRegistration.Values.ToList())
            {
                frog_id = "r" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.Id;
                xwriter.WriteStartElement("RegGroup");
                xwriter.WriteAttributeString("ID", frog_id);
                xwriter.WriteElementString("MISID", group.Id);
                xwriter.WriteElementString("Name", group.Name);
                xwriter.WriteElementString("Code", group.Code);
                xwriter.WriteElementString("Year", group.Year.ToString());

                // Teachers
                xwriter.WriteStartElement("Teachers");
                // As with teaching groups, null or empty teacher ids are skipped and the rest
                // become "t" references.
                foreach (string teacher_id in group.TeacherIds)
                {
                    if (!String.IsNullOrEmpty(teacher_id))
                    {
                        teacher_frog_id = "t" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + teacher_id;
                        xwriter.WriteStartElement("Teacher");
                        xwriter.WriteAttributeString("ID", teacher_frog_id);
                        xwriter.WriteEndElement(); // Teacher
                    }
                }
                xwriter.WriteEndElement(); // Teachers

                // Students
                xwriter.WriteStartElement("Students");
                if (extract.MembersReg.ContainsKey(group.Id))
                {
                    foreach (Data.Groups.Members.Registration member in extract.MembersReg[group.Id])
                    {
                        if (!String.IsNullOrEmpty(member.UserId))
                        {
                            student_frog_id = "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.UserId;
                            xwriter.WriteStartElement("Student");
                            xwriter.WriteAttributeString("ID", student_frog_id);
                            xwriter.WriteEndElement(); // Student
                        }
                    }
                }
                xwriter.WriteEndElement(); // Students

                xwriter.WriteEndElement(); // RegGroup
            }

            xwriter.WriteEndElement(); // RegGroups
        }

        /// <summary>
        /// House groups have no Teachers element; students come from extract.MembersHouse, and the
        /// ID code is "h".
        /// </summary>
        private void WriteGroupHouse(Extract extract, XmlTextWriter xwriter)
        {
            string frog_id = string.Empty;
            string student_frog_id = string.Empty;

            xwriter.WriteStartElement("HouseGroups");

            foreach (Data.Groups.House group in extract.GroupHouse.Values.ToList())
            {
                frog_id = "h" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.Id;
                xwriter.WriteStartElement("HouseGroup");
                xwriter.WriteAttributeString("ID", frog_id);
                xwriter.WriteElementString("MISID", group.Id);
                xwriter.WriteElementString("Name", group.Name);
                xwriter.WriteElementString("Code", group.Code);
                xwriter.WriteElementString("Year", group.Year.ToString());

                // Students
                xwriter.WriteStartElement("Students");
                if (extract.MembersHouse.ContainsKey(group.Id))
                {
                    foreach (Data.Groups.Members.House member in extract.MembersHouse[group.Id])
                    {
                        if (!String.IsNullOrEmpty(member.UserId))
                        {
                            student_frog_id = "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.UserId;
                            xwriter.WriteStartElement("Student");
                            xwriter.WriteAttributeString("ID", student_frog_id);
                            xwriter.WriteEndElement(); // Student
                        }
                    }
                }
                xwriter.WriteEndElement(); // Students

                xwriter.WriteEndElement(); // HouseGroup
            }

            xwriter.WriteEndElement(); // HouseGroups
        }

        /// <summary>
        /// Year groups use the "y" ID code and extract.MembersYear, with no Teachers element.
        /// </summary>
        private void WriteGroupYear(Extract extract, XmlTextWriter xwriter)
        {
            string frog_id = string.Empty;
            string student_frog_id = string.Empty;

            xwriter.WriteStartElement("YearGroups");

            foreach (Data.Groups.Year group in extract.GroupYear.Values.ToList())
            {
                frog_id = "y" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.Id;
                xwriter.WriteStartElement("YearGroup");
                xwriter.WriteAttributeString("ID", frog_id);
                xwriter.WriteElementString("MISID", group.Id);
                xwriter.WriteElementString("Name", group.Name);
                xwriter.WriteElementString("Code", group.Code);
                xwriter.WriteElementString("Year", group.Year.ToString());

                // Students
                xwriter.WriteStartElement("Students");
                if (extract.MembersYear.ContainsKey(group.Id))
                {
                    foreach (Data.Groups.Members.Year member in extract.MembersYear[group.Id])
                    {
                        if (!String.IsNullOrEmpty(member.UserId))
                        {
                            student_frog_id = "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.UserId;
                            xwriter.WriteStartElement("Student");
                            xwriter.WriteAttributeString("ID", student_frog_id);
                            xwriter.WriteEndElement(); // Student
                        }
                    }
                }
                xwriter.WriteEndElement(); // Students

                xwriter.WriteEndElement(); // YearGroup
            }

            xwriter.WriteEndElement(); // YearGroups
        }

        /// <summary>
        /// Other groups use the "o" ID code and extract.MembersOther, with no Teachers element.
        /// </summary>
        private void WriteGroupOther(Extract extract, XmlTextWriter xwriter)
        {
            string frog_id = string.Empty;
            string student_frog_id = string.Empty;

            xwriter.WriteStartElement("OtherGroups");

            foreach (Data.Groups.Other group in extract.GroupOther.Values.ToList())
            {
                frog_id = "o" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.Id;
                xwriter.WriteStartElement("OtherGroup");
                xwriter.WriteAttributeString("ID", frog_id);
                xwriter.WriteElementString("MISID", group.Id);
                xwriter.WriteElementString("Name", group.Name);
                xwriter.WriteElementString("Code", group.Code);
                xwriter.WriteElementString("Year", group.Year.ToString());

                // Students
                xwriter.WriteStartElement("Students");
                if (extract.MembersOther.ContainsKey(group.Id))
                {
                    foreach (Data.Groups.Members.Other member in extract.MembersOther[group.Id])
                    {
                        if (!String.IsNullOrEmpty(member.UserId))
                        {
                            student_frog_id = "s" + extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.UserId;
                            xwriter.WriteStartElement("Student");
                            xwriter.WriteAttributeString("ID", student_frog_id);
                            xwriter.WriteEndElement(); // Student
                        }
                    }
                }
                xwriter.WriteEndElement(); // Students

                xwriter.WriteEndElement(); // OtherGroup
            }

            xwriter.WriteEndElement(); // OtherGroups
        }

        /// <summary>
        /// Empty because WriteGroups already nests each group's members in its Students element;
        /// the list passed here is not read, and the same holds for the four member writers below.
        /// </summary>
        public void WriteGroupTeachingMembers(List<Data.Groups.Members.Teaching> members, Extract extract, XmlTextWriter xwriter)
        {
            // Included with Groups section
        }

        public void WriteGroupRegistrationMembers(List<Data.Groups.Members.Registration> members, Extract extract, XmlTextWriter xwriter)
        {
            // Included with Groups section
        }

        public void WriteGroupHouseMembers(List<Data.Groups.Members.House> members, Extract extract, XmlTextWriter xwriter)
        {
            // Included with Groups section
        }

        public void WriteGroupYearMembers(List<Data.Groups.Members.Year> members, Extract extract, XmlTextWriter xwriter)
        {
            // Included with Groups section
        }

        public void WriteGroupOtherMembers(List<Data.Groups.Members.Other> members, Extract extract, XmlTextWriter xwriter)
        {
            // Included with Groups section
        }

        /// <summary>
        /// Addresses are not written by this gateway.
        /// </summary>
        public void WriteAddresses(List<Data.Address> addresses, Extract extract, XmlTextWriter xwriter)
        {
            // Do nothing
        }

        /// <summary>
        /// Subjects are written in list order, with an ID of the prefix plus the subject id and no
        /// type letter, matching the SubjectId references in teaching groups.
        /// </summary>
        public void WriteSubjects(List<Data.Subject> subjects, Extract extract, XmlTextWriter xwriter)
        {
            string frog_id = string.Empty;
            xwriter.WriteStartElement("Subjects");
            foreach (Data.Subject subject in subjects)
            {
                frog_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + subject.Id;
                xwriter.WriteStartElement("Subject");
                xwriter.WriteAttributeString("ID", frog_id);
                xwriter.WriteElementString("MISID", subject.Id);
                xwriter.WriteElementString("Name", subject.Name);
                xwriter.WriteElementString("Description", subject.Description);
                xwriter.WriteElementString("Code", subject.Code);
                xwriter.WriteEndElement(); // Subject
            }
            xwriter.WriteEndElement(); // XML Subjects
        }

        /// <summary>
        /// Rooms are written in list order, with an ID of the prefix plus the room id and no type
        /// letter.
        /// </summary>
        public void WriteRooms(List<Data.Room> rooms, Extract extract, XmlTextWriter xwriter)
        {
            string frog_id = string.Empty;
            string name = string.Empty;
            xwriter.WriteStartElement("Rooms");
            foreach (Data.Room room in rooms)
            {
                frog_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + room.Id;

                name = string.Empty;
                // Name falls back in order from Name to Code to Description, else empty; an empty
                // Name with Code "R12" gives Name "R12". Code and Description are still written as
                // their own elements either way.
                if (!string.IsNullOrEmpty(room.Name))
                {
                    name = room.Name;
                }
                else if (!string.IsNullOrEmpty(room.Code))
                {
                    name = room.Code;
                }
                else if (!string.IsNullOrEmpty(room.Description))
                {
                    name = room.Description;
                }

                xwriter.WriteStartElement("Room");
                xwriter.WriteAttributeString("ID", frog_id);
                xwriter.WriteElementString("MISID", room.Id);
                xwriter.WriteElementString("Code", room.Code);
                xwriter.WriteElementString("Name", name);
                xwriter.WriteElementString("Description", room.Description);
                xwriter.WriteEndElement(); // Room
            }
            xwriter.WriteEndElement(); // XML Rooms
        }

        /// <summary>
        /// Gradesets, their history and their grades are not written.
        /// </summary>
        public void WriteGradesets(List<Data.Gradeset> gradesets, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        public void WriteGradesetHistory(List<Data.Gradesets.History> histories, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        public void WriteGradesetGrades(List<Data.Gradesets.Grade> grades, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        /// <summary>
        /// No timetable wrapper is opened, which keeps it in step with CloseTimetables, which is
        /// also empty.
        /// </summary>
        public void OpenTimetables(Extract extract, XmlTextWriter xwriter)
        {

        }

        public void CloseTimetables(Extract extract, XmlTextWriter xwriter)
        {

        }

        /// <summary>
        /// Timetable days, periods, lessons and instances are not written.
        /// </summary>
        public void WriteTimetableDays(List<Data.Timetables.Day> days, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        public void WriteTimetablePeriods(List<Data.Timetables.Period> periods, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        public void WriteTimetableLessons(List<Data.Timetables.Lesson> lessons, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        public void WriteTimetableInstances(List<Data.Timetables.Instance> instances, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        /// <summary>
        /// Writes nothing, like the other behaviour methods, so no behaviour section comes from
        /// this gateway.
        /// </summary>
        private void WriteBehaviourNegativeSingle(Data.Behaviours.Negative behaviour, Extract extract, XmlTextWriter xwriter, string student_id)
        {
            // Nothing
        }

        public void WriteBehaviourNegative(List<Data.Behaviours.Negative> behaviours, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing  
        }

        private void WriteBehaviourPositiveSingle(Data.Behaviours.Positive behaviour, Extract extract, XmlTextWriter xwriter, string student_id)
        {
            // Nothing
        }

        public void WriteBehaviourPositive(List<Data.Behaviours.Positive> behaviours, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        /// <summary>
        /// Assessment aspects, results, resultsets, mark sheets and groups are not written.
        /// </summary>
        public void WriteAssessmentAspects(List<Data.Assessment.Aspect> aspects, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        public void WriteAssessmentResults(List<Data.Assessment.Result> results, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        public void WriteAssessmentResultsets(List<Data.Assessment.Resultset> resultsets, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        public void WriteAssessmentMarkSheets(List<Data.Assessment.MarkSheet> marksheets, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        public void WriteAssessmentGroups(List<Data.Assessment.Group> groups, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        /// <summary>
        /// Attendance codes, marks and summaries are not written.
        /// </summary>
        public void WriteAttendanceCodes(List<Data.Attendance.Code> codes, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        public void WriteAttendanceRegistration(List<Data.Attendance.Registration> reg_marks, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        public void WriteAttendanceLesson(List<Data.Attendance.Lesson> lesson_marks, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing

        }
        public void WriteAttendanceSummaries(List<Summary> summaries, Extract extract, XmlTextWriter xwriter)
        {
            // Nothing
        }

        /// <summary>
        /// Singleton instance of the gateway class
        /// </summary>
        /// <param name="controller">Controller object for the extract</param>
        public static ExtractorGateway Instance(Controller controller)
        {
            // Created on the first call only: that call's controller is the one kept, and later
            // calls return the same object and ignore their argument.
            if (instance == null)
            {
                instance = new ExtractorGateway(controller);
            }

            return instance;
        }

        /// <summary>
        /// Exam timetables are not written.
        /// </summary>
        public void WriteExamTimetables(List<Data.ExamTimetable> exam_timetables, Extract extract, XmlTextWriter xwriter)
        {

        }

        #endregion
    }
}
