/*
 * Writes one school's extracted data as XML into a caller-supplied XmlTextWriter, mostly as one
 * flat element per record, with everything going to a single output (ExtractAsMultipleFiles
 * returns false). Instance hands out one shared object holding a Controller, whose
 * IncludeFrogPrefix flag is passed to extract.School.FrogIDPrefix to build the text placed in
 * front of every identifier. BasicInfo writes a header and a configuration block of true/false
 * flags and leaves its outer elements open, so record elements written afterwards are nested
 * inside them. Each public Write method loops over a list, or over the Extract's dictionaries, and
 * streams Dt* elements, while private helpers hold the shared student, staff, group and
 * per-student behaviour layouts. Unset ids and dates are written as empty text or as a fixed
 * zero-date string rather than being left out.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Behaviours;
using FrogExtractorLibrary.Data.Groups;
using FrogExtractorLibrary.Data.Users;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace FrogExtractorLibrary.Extractors.V1
{
    /// <summary>
    /// Keeps no data between calls apart from the stored controller and the static instance. Each
    /// record writer reads its input from its arguments and writes straight to the writer, so the
    /// same object can serve successive extracts that share one controller.
    /// </summary>
    public class ExtractorGateway : IExtractorGateway
    {

        /// <summary>
        /// Shared instance, created lazily by Instance. Once set it is never replaced, so the
        /// controller captured on the first call stays in use for every later caller.
        /// </summary>
        private static ExtractorGateway instance;
        /// <summary>
        /// Controller read by the record writers for IncludeFrogPrefix. BasicInfo does not use this
        /// field, because its own controller parameter shadows it.
        /// </summary>
        private Controller controller;

        /// <summary>
        /// Private, so instances come only from Instance, which stores the single object in the
        /// static field.
        /// </summary>
        private ExtractorGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Returns a constant false whatever the state or extract, reporting that every section
        /// goes into one output.
        /// </summary>
        public bool ExtractAsMultipleFiles()
        {
            return false;
        }

        /// <summary>
        /// Writes the upload header: school identity, exporter version, extract timing and host,
        /// then the configuration flags that say which sections the extract carries. Settings flags
        /// are read from extract.School.Settings. Staff, parent, group and membership flags come
        /// from querying the controller passed as a parameter, not the stored field. Schedule
        /// entries gate each section: a section that is not scheduled writes literal "false" values
        /// whatever the school's settings hold.
        /// </summary>
        public void BasicInfo(XmlTextWriter xwriter, Controller controller, Extract extract, Settings.SchoolSchedule schedule, ExtractType extract_type)
        {

            // Generic_Upload is started here and not ended in this method, so it is still open on
            // return and anything written to the writer next is nested inside it.
            xwriter.WriteStartElement("Generic_Upload");
            // DtInfo identifies the school from the extract's School object, copying its codes and
            // name as stored.
            xwriter.WriteStartElement("DtInfo");
            xwriter.WriteElementString("LEA_Code", extract.School.LACode);
            xwriter.WriteElementString("School_Name", extract.School.Name);
            xwriter.WriteElementString("School_Code", extract.School.SchoolCode);
            xwriter.WriteElementString("Guid", extract.School.Guid.ToString());
            xwriter.WriteEndElement();

            xwriter.WriteStartElement("DtVersion");
            // MISType and ExporterVersion come from the controller. MISVersion and the three
            // operating-system fields are written empty, so those elements are present but carry
            // no value.
            xwriter.WriteElementString("MISType", controller.Name());
            xwriter.WriteElementString("MISVersion", String.Empty);
            xwriter.WriteElementString("ExporterVersion", controller.Version());
            xwriter.WriteElementString("OpSystem", String.Empty);
            xwriter.WriteElementString("OpMajorVersion", String.Empty);
            xwriter.WriteElementString("OpMinorVersion", String.Empty);
            xwriter.WriteEndElement();

            xwriter.WriteStartElement("DtExtract");
            // Data holds the ExtractType value's ToString text, which for an enum is the member's
            // name.
            xwriter.WriteElementString("Data", extract_type.ToString());
            // StartTime is left empty. EndTime is the local clock at the moment this header is
            // written, not when the extract finished. In the pattern, '/' and ':' are the current
            // culture's date and time separators.
            xwriter.WriteElementString("StartTime", String.Empty);
            xwriter.WriteElementString("EndTime", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
            xwriter.WriteElementString("FrogServer", extract.School.FrogServer);
            xwriter.WriteElementString("AcademicYear", extract.School.AcademicYear);
            // SSL and IsManual are written with plain ToString and are not lowercased, unlike the
            // settings flags in DtConfiguration.
            xwriter.WriteElementString("SSL", extract.School.SSL.ToString());
            // ManualExtract is the fixed text "False" whatever the schedule says. The schedule's
            // own manual flag is written separately as IsManual.
            xwriter.WriteElementString("ManualExtract", "False");
            // IP comes from the controller and MachineName from Environment, describing the host
            // that runs the extract.
            xwriter.WriteElementString("IP", controller.LocalIPAddress());
            xwriter.WriteElementString("MachineName", Environment.MachineName);
            xwriter.WriteElementString("IsManual", schedule.IsManual.ToString());
            xwriter.WriteEndElement();

            // DtConfiguration is also left open. Behaviour, Attendance and Assessment below are
            // written inside it, and on return both it and Generic_Upload are still open.
            xwriter.WriteStartElement("DtConfiguration");
            // When the basic section is scheduled, the flags mirror the school's settings or what
            // the controller reports exists; otherwise they are forced to "false". The two
            // branches write different element sets: the disabled branch has no Admin or Addresses
            // element, and its Staff holds only Teaching, NonTeaching and Supply.
            if (schedule.Basic.Extract)
            {
                xwriter.WriteStartElement("Admin");
                // Settings flags go through ToString().ToLower(), so a true bool is written as
                // "true" rather than "True".
                xwriter.WriteElementString("AcademicYears", extract.School.Settings.Extract.Admin.AcademicYears.ToString().ToLower());
                xwriter.WriteEndElement();

                xwriter.WriteStartElement("Pupils");
                xwriter.WriteElementString("Active", extract.School.Settings.Extract.Users.Students.Active.ToString().ToLower());
                xwriter.WriteElementString("Pre", extract.School.Settings.Extract.Users.Students.Pre.ToString().ToLower());
                xwriter.WriteElementString("Leavers", extract.School.Settings.Extract.Users.Students.Leavers.ToString().ToLower());
                xwriter.WriteElementString("DualReg", extract.School.Settings.Extract.Users.Students.DualReg.ToString().ToLower());
                xwriter.WriteElementString("Guest", extract.School.Settings.Extract.Users.Students.Guest.ToString().ToLower());
                xwriter.WriteEndElement();

                xwriter.WriteStartElement("Staff");
                // Staff flags come from controller queries against the school and use ToString
                // only, so unlike the settings flags above their text is not lowercased.
                xwriter.WriteElementString("Teaching", controller.Users().Staff().HasTeaching(extract.School).ToString());
                xwriter.WriteElementString("PreAdminTeaching", controller.Users().Staff().HasPreAdminTeaching(extract.School).ToString());
                xwriter.WriteElementString("NonTeaching", controller.Users().Staff().HasNonTeaching(extract.School).ToString());
                xwriter.WriteElementString("PreAdminNonTeaching", controller.Users().Staff().HasPreAdminNonTeaching(extract.School).ToString());
                xwriter.WriteElementString("Supply", controller.Users().Staff().HasSupplyTeachers(extract.School).ToString());
                xwriter.WriteEndElement();

                // Parents is a single flag element rather than a group with children.
                xwriter.WriteElementString("Parents", controller.Users().Parents().Has(extract.School).ToString());

                xwriter.WriteStartElement("Classes");
                // Class flags are also controller queries, one per group kind, and are written
                // without lowercasing, like the staff flags.
                xwriter.WriteElementString("Teaching", controller.Groups().Teaching().Has(extract.School).ToString());
                xwriter.WriteElementString("Registration", controller.Groups().Registration().Has(extract.School).ToString());
                xwriter.WriteElementString("Year", controller.Groups().Year().Has(extract.School).ToString());
                xwriter.WriteElementString("House", controller.Groups().House().Has(extract.School).ToString());
                xwriter.WriteElementString("Other", controller.Groups().Other().Has(extract.School).ToString());
                xwriter.WriteEndElement();

                // Addresses appears only in this enabled branch; the disabled branch writes no
                // Addresses element.
                xwriter.WriteElementString("Addresses", extract.School.Settings.Extract.Addresses.ToString().ToLower());

                xwriter.WriteStartElement("Members");
                // Membership flags ask the controller's Members view, one query per group kind,
                // mirroring the Classes block above.
                xwriter.WriteElementString("Teaching", controller.Groups().Members().Teaching().Has(extract.School).ToString());
                xwriter.WriteElementString("Registration", controller.Groups().Members().Registration().Has(extract.School).ToString());
                xwriter.WriteElementString("Year", controller.Groups().Members().Year().Has(extract.School).ToString());
                xwriter.WriteElementString("House", controller.Groups().Members().House().Has(extract.School).ToString());
                xwriter.WriteElementString("Other", controller.Groups().Members().Other().Has(extract.School).ToString());
                xwriter.WriteEndElement();

                // A single Timetables flag is true when any of the four timetable settings is on.
                // For example, Days false, Instances false, Lessons true and Periods false writes
                // "true".
                xwriter.WriteElementString("Timetables", (extract.School.Settings.Extract.Timetables.Days ||
                    extract.School.Settings.Extract.Timetables.Instances ||
                    extract.School.Settings.Extract.Timetables.Lessons ||
                    extract.School.Settings.Extract.Timetables.Periods).ToString().ToLower());

                // Subjects reports the Active and Full subject settings as two lowercase flags.
                xwriter.WriteStartElement("Subjects");
                xwriter.WriteElementString("Active", extract.School.Settings.Extract.Subjects.Active.ToString().ToLower());
                xwriter.WriteElementString("Full", extract.School.Settings.Extract.Subjects.Full.ToString().ToLower());
                xwriter.WriteEndElement();

                xwriter.WriteElementString("Rooms", extract.School.Settings.Extract.Rooms.ToString().ToLower());
            }
            else
            {
                // The basic section is not scheduled, so fixed "false" flags are written and the
                // configuration still lists these sections whatever the school's settings say.
                xwriter.WriteStartElement("Pupils");
                xwriter.WriteElementString("Active", "false");
                xwriter.WriteElementString("Pre", "false");
                xwriter.WriteElementString("Leavers", "false");
                xwriter.WriteElementString("DualReg", "false");
                xwriter.WriteElementString("Guest", "false");
                xwriter.WriteEndElement();

                xwriter.WriteStartElement("Staff");
                xwriter.WriteElementString("Teaching", "false");
                xwriter.WriteElementString("NonTeaching", "false");
                xwriter.WriteElementString("Supply", "false");
                xwriter.WriteEndElement();

                xwriter.WriteElementString("Parents", "false");

                xwriter.WriteStartElement("Classes");
                xwriter.WriteElementString("Teaching", "false");
                xwriter.WriteElementString("Registration", "false");
                xwriter.WriteElementString("Year", "false");
                xwriter.WriteElementString("House", "false");
                xwriter.WriteElementString("Other", "false");
                xwriter.WriteEndElement();

                xwriter.WriteStartElement("Members");
                xwriter.WriteElementString("Teaching", "false");
                xwriter.WriteElementString("Registration", "false");
                xwriter.WriteElementString("Year", "false");
                xwriter.WriteElementString("House", "false");
                xwriter.WriteElementString("Other", "false");
                xwriter.WriteEndElement();

                xwriter.WriteElementString("Timetables", "false");

                xwriter.WriteStartElement("Subjects");
                xwriter.WriteElementString("Active", "false");
                xwriter.WriteElementString("Full", "false");
                xwriter.WriteEndElement();

                xwriter.WriteElementString("Rooms", "false");
            }

            // From and To attributes are added only when behaviour is scheduled. They are written
            // straight after WriteStartElement and before any child element, because XmlWriter
            // throws if an attribute follows element content.
            xwriter.WriteStartElement("Behaviour");
            if (schedule.Behaviour.Extract)
            {
                // SpecificFrom and SpecificTo are written with their default ToString, not the
                // dd/MM/yyyy pattern used elsewhere in this class.
                xwriter.WriteAttributeString("From", schedule.Behaviour.SpecificFrom.ToString());
                xwriter.WriteAttributeString("To", schedule.Behaviour.SpecificTo.ToString());
                xwriter.WriteElementString("Negative", extract.School.Settings.Extract.Behaviour.Negative.ToString().ToLower());
                xwriter.WriteElementString("Positive", extract.School.Settings.Extract.Behaviour.Positive.ToString().ToLower());
                xwriter.WriteElementString("Detentions", extract.School.Settings.Extract.Behaviour.Detentions.ToString().ToLower());
            }
            else
            {
                // With behaviour not scheduled, the element has no From or To attribute and all
                // three flags read "false".
                xwriter.WriteElementString("Negative", "false");
                xwriter.WriteElementString("Positive", "false");
                xwriter.WriteElementString("Detentions", "false");
            }
            xwriter.WriteEndElement();

            xwriter.WriteStartElement("Attendance");
            // Lesson and registration attendance are gated by separate schedule entries, so one
            // can be reported from settings while the other is forced to "false".
            if (schedule.AttendanceLes.Extract)
            {
                xwriter.WriteElementString("Lessons", extract.School.Settings.Extract.Attendance.Lessons.ToString().ToLower());
            }
            else
            {
                xwriter.WriteElementString("Lessons", "false");
            }
            if (schedule.AttendanceReg.Extract)
            {
                xwriter.WriteElementString("Registrations", extract.School.Settings.Extract.Attendance.Registration.ToString().ToLower());
            }
            else
            {
                xwriter.WriteElementString("Registrations", "false");
            }
            xwriter.WriteEndElement();

            // Assessment has no schedule gate. It is true when either aspects or results are
            // enabled in settings, so it can read "true" even when the basic flags above were
            // forced to "false".
            xwriter.WriteElementString("Assessment", (extract.School.Settings.Extract.Assessment.Aspects ||
                extract.School.Settings.Extract.Assessment.Results).ToString().ToLower());

        }

        #region Admin
        /// <summary>
        /// Empty body, so opening the admin section writes nothing and academic-year elements go
        /// into whatever element is currently open on the writer.
        /// </summary>
        public void OpenAdmin(Extract extract, XmlTextWriter xwriter)
        {
        }

        /// <summary>
        /// Empty body; no closing element is written for the admin section.
        /// </summary>
        public void CloseAdmin(Extract extract, XmlTextWriter xwriter)
        {   
        }

        /// <summary>
        /// Writes one DtAcademicYear per list entry, in list order. An empty list writes nothing.
        /// </summary>
        public void WriteAcademicYears(List<Data.Admin.AcademicYear> academic_years, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Admin.AcademicYear year in academic_years)
            {
                xwriter.WriteStartElement("DtAcademicYear");
                // Ids are built as the school's FrogIDPrefix result for the controller's
                // IncludeFrogPrefix flag, followed by the record id. With a prefix of "P-" and an
                // Id of "9" the text is "P-9". The same construction is used for the ids
                // throughout this class.
                xwriter.WriteElementString("Id", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + year.Id);
                xwriter.WriteElementString("Name", year.Name);
                // Dates use dd/MM/yyyy HH:mm:ss in 24-hour form, with a time part even for
                // whole-day values.
                xwriter.WriteElementString("StartDate", year.StartDate.ToString("dd/MM/yyyy HH:mm:ss"));
                // DateTime.MinValue marks an unset end date and writes an empty EndDate. StartDate
                // is written without this check.
                if (year.EndDate != DateTime.MinValue)
                {
                    xwriter.WriteElementString("EndDate", year.EndDate.ToString("dd/MM/yyyy HH:mm:ss"));
                }
                else
                {
                    xwriter.WriteElementString("EndDate", String.Empty);
                }
                xwriter.WriteEndElement();
            }
        }
        #endregion
        #region Users
        /// <summary>
        /// Empty body; opening the users section writes no XML.
        /// </summary>
        public void OpenUsers(Extract extract, XmlTextWriter xwriter)
        {
        }

        /// <summary>
        /// Empty body; no closing element is written for the users section.
        /// </summary>
        public void CloseUsers(Extract extract, XmlTextWriter xwriter)
        {
        }

        /// <summary>
        /// Writes every student category in a fixed order (Active, DualReg, Guest, Leavers, Pre),
        /// all as DtPupils. A student held in two of these dictionaries is written twice with the
        /// same Ref.
        /// </summary>
        public void WriteStudents(Extract extract, XmlTextWriter xwriter)
        {
            Students(extract.StudentsActive, extract, xwriter);
            Students(extract.StudentsDualReg, extract, xwriter);
            Students(extract.StudentsGuest, extract, xwriter);
            Students(extract.StudentsLeavers, extract, xwriter);
            Students(extract.StudentsPre, extract, xwriter);
        }

        /// <summary>
        /// Teaching, pre-admin teaching and supply staff are written as DtTeachers, and
        /// non-teaching and pre-admin non-teaching staff as DtStaff. The element name is the only
        /// difference between the two layouts.
        /// </summary>
        public void WriteStaff(Extract extract, XmlTextWriter xwriter)
        {
            Staffs(extract.StaffTeaching, extract, xwriter, "DtTeachers");
            Staffs(extract.StaffPreAdminTeaching, extract, xwriter, "DtTeachers");
            Staffs(extract.StaffNonteaching, extract, xwriter, "DtStaff");
            Staffs(extract.StaffPreAdminNonteaching, extract, xwriter, "DtStaff");
            Staffs(extract.StaffSupply, extract, xwriter, "DtTeachers");
        }

        /// <summary>
        /// Writes one DtParents element per relationship, not per parent, so a contact linked to
        /// two children appears twice with the same ContactID and different StudentIDs. Contact
        /// details are looked up in the parents dictionary by the relationship's ParentId.
        /// </summary>
        public void WriteParents(Dictionary<string, Data.Users.Parent> parents, List<Data.Users.Relationships.Parents> relationships, Extract extract, XmlTextWriter xwriter)
        {
            Data.Users.Parent parent;
            string responsibility = string.Empty;
            string court = string.Empty;

            foreach (Data.Users.Relationships.Parents relationship in relationships)
            {
                // The dictionary indexer throws KeyNotFoundException when ParentId is not a key.
                // This happens before the relationship's element is started, so elements already
                // written stay complete.
                parent = parents[relationship.ParentId];

                // Responsibility and court order are reduced to the single letters "T" and "F".
                // Anything other than true gives "F".
                if (relationship.ParentalResponsibililty == true)
                {
                    responsibility = "T";
                }
                else
                {
                    responsibility = "F";
                }

                if (relationship.HasCourtOrder)
                {
                    court = "T";
                }
                else
                {
                    court = "F";
                }

                xwriter.WriteStartElement("DtParents");
                // ID is the relationship's own id and ContactID is the parent's, so the two differ
                // even for a parent with one child.
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + relationship.Id);
                xwriter.WriteElementString("ContactID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + parent.Id);
                xwriter.WriteElementString("StudentID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + relationship.ChildId);
                // Relationship is the ToString text of the relationship type.
                xwriter.WriteElementString("Relationship", relationship.RelationshipType.ToString());
                xwriter.WriteElementString("Responsibility", responsibility);
                xwriter.WriteElementString("CourtOrder", court);
                // Names use the legal forename and surname; title and the home and work contact
                // fields are copied as stored.
                xwriter.WriteElementString("Title", parent.Title);
                xwriter.WriteElementString("Forename", parent.LegalForename);
                xwriter.WriteElementString("Surname", parent.LegalSurname);
                xwriter.WriteElementString("HomeEmail", parent.HomeEmail);
                xwriter.WriteElementString("HomeTel", parent.HomeTel);
                xwriter.WriteElementString("HomeMobile", parent.HomeMobile);
                xwriter.WriteElementString("WorkEmail", parent.WorkEmail);
                xwriter.WriteElementString("WorkTel", parent.WorkTel);
                xwriter.WriteElementString("WorkMobile", parent.WorkMobile);
                
                // A parent with no address gets an empty AddressID rather than a prefix-only id,
                // so the prefix is added only when there is an id to prefix.
                if (String.IsNullOrEmpty(parent.AddressId))
                {
                    xwriter.WriteElementString("AddressID", "");
                }
                else
                {
                    xwriter.WriteElementString("AddressID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + parent.AddressId);
                }

                xwriter.WriteEndElement();

            }
        }
        #endregion
        #region Groups
        /// <summary>
        /// Writes every group kind as DtClass elements in the order teaching, registration, house,
        /// year, other. Membership rows are written separately by the member methods.
        /// </summary>
        public void WriteGroups(Extract extract, XmlTextWriter xwriter)
        {
            WriteGroupTeachers(extract, xwriter);
            WriteGroupRegistration(extract, xwriter);
            WriteGroupHouse(extract, xwriter);
            WriteGroupYear(extract, xwriter);
            WriteGroupOther(extract, xwriter);
        }
        #region Members

        /// <summary>
        /// Each membership becomes a DtMembers row linking the prefixed group id and user id, and
        /// Start and End are always empty. The member writers below produce the identical layout
        /// for their own member types.
        /// </summary>
        public void WriteGroupTeachingMembers(List<Data.Groups.Members.Teaching> members, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Groups.Members.Teaching member in members)
            {
                xwriter.WriteStartElement("DtMembers");
                xwriter.WriteElementString("BaseGroupID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.GroupId);
                xwriter.WriteElementString("Ref", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.UserId);
                xwriter.WriteElementString("Start", String.Empty);
                xwriter.WriteElementString("End", String.Empty);
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Same DtMembers layout as the teaching memberships, for registration groups.
        /// </summary>
        public void WriteGroupRegistrationMembers(List<Data.Groups.Members.Registration> members, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Groups.Members.Registration member in members)
            {
                xwriter.WriteStartElement("DtMembers");
                xwriter.WriteElementString("BaseGroupID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.GroupId);
                xwriter.WriteElementString("Ref", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.UserId);
                xwriter.WriteElementString("Start", String.Empty);
                xwriter.WriteElementString("End", String.Empty);
                xwriter.WriteEndElement();
            }

        }

        /// <summary>
        /// Same DtMembers layout, for house groups.
        /// </summary>
        public void WriteGroupHouseMembers(List<Data.Groups.Members.House> members, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Groups.Members.House member in members)
            {
                xwriter.WriteStartElement("DtMembers");
                xwriter.WriteElementString("BaseGroupID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.GroupId);
                xwriter.WriteElementString("Ref", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.UserId);
                xwriter.WriteElementString("Start", String.Empty);
                xwriter.WriteElementString("End", String.Empty);
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Same DtMembers layout, for year groups.
        /// </summary>
        public void WriteGroupYearMembers(List<Data.Groups.Members.Year> members, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Groups.Members.Year member in members)
            {
                xwriter.WriteStartElement("DtMembers");
                xwriter.WriteElementString("BaseGroupID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.GroupId);
                xwriter.WriteElementString("Ref", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.UserId);
                xwriter.WriteElementString("Start", String.Empty);
                xwriter.WriteElementString("End", String.Empty);
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Same DtMembers layout, for the other groups.
        /// </summary>
        public void WriteGroupOtherMembers(List<Data.Groups.Members.Other> members, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Groups.Members.Other member in members)
            {
                xwriter.WriteStartElement("DtMembers");
                xwriter.WriteElementString("BaseGroupID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.GroupId);
                xwriter.WriteElementString("Ref", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + member.UserId);
                xwriter.WriteElementString("Start", String.Empty);
                xwriter.WriteElementString("End", String.Empty);
                xwriter.WriteEndElement();
            }
        }

        #endregion
        #endregion
        #region Address
        /// <summary>
        /// Writes one DtAddress per address. Only Id is prefixed; HouseNumber goes through ToString
        /// and the text fields are copied as they stand.
        /// </summary>
        public void WriteAddresses(List<Data.Address> addresses, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Address address in addresses)
            {
                xwriter.WriteStartElement("DtAddress");
                xwriter.WriteElementString("Id", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + address.Id);
                xwriter.WriteElementString("Apartment", address.Apartment);
                xwriter.WriteElementString("HouseName", address.HouseName);
                xwriter.WriteElementString("HouseNumber", address.HouseNumber.ToString());
                xwriter.WriteElementString("Street", address.Street);
                xwriter.WriteElementString("District", address.District);
                xwriter.WriteElementString("Town", address.Town);
                xwriter.WriteElementString("County", address.County);
                xwriter.WriteElementString("Country", address.Country);
                xwriter.WriteElementString("PostCode", address.PostCode);
                xwriter.WriteEndElement();
            }
        }
        #endregion
        #region Subjects
        /// <summary>
        /// Writes each subject with a prefixed ID, its Name under Title, and its Code.
        /// </summary>
        public void WriteSubjects(List<Data.Subject> subjects, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Subject subject in subjects)
            {
                xwriter.WriteStartElement("DtSubjects");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + subject.Id);
                xwriter.WriteElementString("Title", subject.Name);
                xwriter.WriteElementString("Code", subject.Code);
                xwriter.WriteEndElement();
            }
        }
        #endregion
        #region Rooms
        /// <summary>
        /// Writes each room with a prefixed Room_ID; code, name and description are copied.
        /// </summary>
        public void WriteRooms(List<Data.Room> rooms, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Room room in rooms)
            {
                xwriter.WriteStartElement("DtRooms");
                xwriter.WriteElementString("Room_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + room.Id);
                xwriter.WriteElementString("Room_Code", room.Code);
                xwriter.WriteElementString("Room_Name", room.Name);
                xwriter.WriteElementString("Description", room.Description);
                xwriter.WriteEndElement();
            }
        }
        #endregion
        #region Gradesets
        /// <summary>
        /// Writes one DtGradesets per gradeset with a prefixed ID, Name and Description. Supplier
        /// is always empty.
        /// </summary>
        public void WriteGradesets(List<Data.Gradeset> gradesets, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Gradeset gradeset in gradesets)
            {
                xwriter.WriteStartElement("DtGradesets");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + gradeset.Id);
                xwriter.WriteElementString("Name", gradeset.Name);
                xwriter.WriteElementString("Description", gradeset.Description);
                xwriter.WriteElementString("Supplier", String.Empty);
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one DtGradesetHistory per entry. A missing From or To is first set to one year
        /// before or after today and assigned back onto the history object, so the caller's list
        /// holds those values afterwards.
        /// </summary>
        public void WriteGradesetHistory(List<Data.Gradesets.History> histories, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Gradesets.History history in histories)
            {
                xwriter.WriteStartElement("DtGradesetHistory");

                // After these defaults From and To always have a value, so the "00/00/0000
                // 00:00:00" branches below are reached only when a date is exactly
                // DateTime.MinValue.
                if (!history.From.HasValue) history.From = DateTime.Today.AddYears(-1);
                if (!history.To.HasValue) history.To = DateTime.Today.AddYears(1);

                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + history.Id);
                // An empty GradesetId stays empty instead of becoming a prefix-only id.
                if (String.IsNullOrEmpty(history.GradesetId))
                {
                    xwriter.WriteElementString("GradesetID", String.Empty);
                }
                else
                {
                    xwriter.WriteElementString("GradesetID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + history.GradesetId);
                }

                if (history.From.HasValue && history.From.Value > DateTime.MinValue)
                {
                    xwriter.WriteElementString("StartDate", history.From.Value.ToString("dd/MM/yyyy HH:mm:ss"));
                }
                else
                {
                    // The zero-date text is a fixed string, not something produced by a format
                    // pattern.
                    xwriter.WriteElementString("StartDate", "00/00/0000 00:00:00");
                }

                if (history.To.HasValue && history.To.Value > DateTime.MinValue)
                {
                    xwriter.WriteElementString("EndDate", history.To.Value.ToString("dd/MM/yyyy HH:mm:ss"));
                }
                else
                {
                    xwriter.WriteElementString("EndDate", "00/00/0000 00:00:00");
                }

                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes each grade with Label under Grade. GradesetHistoryID is prefixed without an
        /// emptiness check, unlike GradesetID in the history writer, so an empty id still yields
        /// the prefix text.
        /// </summary>
        public void WriteGradesetGrades(List<Data.Gradesets.Grade> grades, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Gradesets.Grade grade in grades)
            {
                xwriter.WriteStartElement("DtGrades");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + grade.Id);
                xwriter.WriteElementString("GradesetHistoryID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + grade.GradesetHistoryId);
                xwriter.WriteElementString("Description", grade.Description);
                xwriter.WriteElementString("Grade", grade.Label);
                // Value and Order are written with plain ToString and no format pattern.
                xwriter.WriteElementString("Value", grade.Value.ToString());
                xwriter.WriteElementString("Order", grade.Order.ToString());
                xwriter.WriteEndElement();
            }
        }

        #endregion
        #region Timetables
        /// <summary>
        /// Empty body; opening the timetable section writes no XML.
        /// </summary>
        public void OpenTimetables(Extract extract, XmlTextWriter xwriter)
        {
        }

        /// <summary>
        /// Empty body; no closing element is written for the timetable section.
        /// </summary>
        public void CloseTimetables(Extract extract, XmlTextWriter xwriter)
        {
        }

        /// <summary>
        /// Writes each timetable day with a prefixed Day_ID, its name and its order.
        /// </summary>
        public void WriteTimetableDays(List<Data.Timetables.Day> days, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Timetables.Day day in days)
            {
                xwriter.WriteStartElement("DtDayEvents");
                xwriter.WriteElementString("Day_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + day.Id);
                xwriter.WriteElementString("Day_Name", day.Name);
                xwriter.WriteElementString("Day_Order", day.Order.ToString());
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes each period. Period_ID and Day_ID are prefixed, while Model_ID is copied
        /// unprefixed.
        /// </summary>
        public void WriteTimetablePeriods(List<Data.Timetables.Period> periods, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Timetables.Period period in periods)
            {
                xwriter.WriteStartElement("DtPeriodEvents");
                xwriter.WriteElementString("Period_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + period.Id);
                xwriter.WriteElementString("Day_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + period.DayId);
                xwriter.WriteElementString("Period_Name", period.Name);
                xwriter.WriteElementString("Period_Order", period.Order.ToString());
                xwriter.WriteElementString("Period_Number", period.Number.ToString());
                xwriter.WriteElementString("Model_ID", period.ModelId);
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes one DtClassPeriod per lesson, linking its group, period, first teacher and room
        /// by prefixed id.
        /// </summary>
        public void WriteTimetableLessons(List<Data.Timetables.Lesson> lessons, Extract extract, XmlTextWriter xwriter)
        {
            string teacher_id = string.Empty;
            string room_id = string.Empty;
            string period_id = string.Empty;
            string group_id = string.Empty;

            foreach (Data.Timetables.Lesson lesson in lessons)
            {
                // The optional ids are reset on every pass, so a lesson that lacks one does not
                // inherit the previous lesson's value.
                teacher_id = string.Empty;
                room_id = string.Empty;
                period_id = string.Empty;
                group_id = string.Empty;

                // Only the first teacher is written. A lesson with no teachers, or with an empty
                // first id, writes an empty Teacher_ID.
                if (lesson.TeacherIds.Count > 0 && !String.IsNullOrEmpty(lesson.TeacherIds[0]))
                {
                    teacher_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + lesson.TeacherIds[0];
                }

                if (!string.IsNullOrEmpty(lesson.RoomId))
                {
                    room_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + lesson.RoomId;
                }

                if (!string.IsNullOrEmpty(lesson.PeriodId))
                {
                    period_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + lesson.PeriodId;
                }

                if (!string.IsNullOrEmpty(lesson.GroupId))
                {
                    group_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + lesson.GroupId;
                }

                xwriter.WriteStartElement("DtClassPeriod");
                // Class_Period_ID is always prefixed, while the other ids in this row are left
                // empty when unset.
                xwriter.WriteElementString("Class_Period_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + lesson.Id);
                xwriter.WriteElementString("BaseGroup_ID", group_id);
                xwriter.WriteElementString("Period_ID", period_id);
                xwriter.WriteElementString("Teacher_ID", teacher_id);
                xwriter.WriteElementString("Room_ID", room_id);
                // Start_Date and End_Date do not come from the lesson: they are one year before
                // and after today at midnight, so rows written on the same day carry the same
                // window.
                xwriter.WriteElementString("Start_Date", DateTime.Today.AddYears(-1).ToString("dd/MM/yyyy HH:mm:ss"));
                xwriter.WriteElementString("End_Date", DateTime.Today.AddYears(1).ToString("dd/MM/yyyy HH:mm:ss"));
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Instances link to their period by prefixed id. A missing Start or End is written as
        /// empty text rather than the zero-date string used for gradesets and results.
        /// </summary>
        public void WriteTimetableInstances(List<Data.Timetables.Instance> instances, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Timetables.Instance instance in instances)
            {
                xwriter.WriteStartElement("DtPeriodInstances");
                xwriter.WriteElementString("PeriodInstance_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + instance.Id);
                xwriter.WriteElementString("Period_ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + instance.PeriodId);
                xwriter.WriteElementString("StartDate", !instance.Start.HasValue ? string.Empty : instance.Start.Value.ToString("dd/MM/yyyy HH:mm:ss"));
                xwriter.WriteElementString("EndDate", !instance.End.HasValue ? string.Empty : instance.End.Value.ToString("dd/MM/yyyy HH:mm:ss"));
                xwriter.WriteEndElement();
            }
        }

        #endregion
        #region Behaviour

        /// <summary>
        /// Writes one negative behaviour for one student. BehaviourID is prefix + "n#" + Id, so
        /// with prefix "P-" and Id "12" it is "P-n#12", and a positive behaviour with the same Id
        /// ("p#") gives different text. Because this is called once per student, several students
        /// share one BehaviourID.
        /// </summary>
        private void WriteBehaviourNegativeSingle(Negative behaviour, Extract extract, XmlTextWriter xwriter, string student_id)
        {
            string staff_id = string.Empty;
            string type = string.Empty;

            // Only the first teacher and the first behaviour type are kept. Empty lists give an
            // empty StaffID and an empty Type.
            if (behaviour.TeacherIds.Count > 0)
            {
                staff_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.TeacherIds[0];
            }

            if (behaviour.BehaviourTypes.Count > 0)
            {
                type = behaviour.BehaviourTypes[0];
            }

            xwriter.WriteStartElement("DtBehaviour");
            xwriter.WriteElementString("BehaviourID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + "n#" + behaviour.Id);
            // The student id passed in is prefixed here, so callers pass the raw id.
            xwriter.WriteElementString("StudentID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student_id);
            xwriter.WriteElementString("StaffID", staff_id);
            // The "00:00:00" in the pattern contains no time specifiers beyond the separators, so
            // its zeros are copied literally and the time part always reads as zeros whatever the
            // stored time.
            xwriter.WriteElementString("Date", !behaviour.Date.HasValue ? string.Empty : behaviour.Date.Value.ToString("dd/MM/yyyy 00:00:00"));
            xwriter.WriteElementString("Type", type);
            xwriter.WriteElementString("Location", behaviour.Location);
            xwriter.WriteElementString("Time", behaviour.Time);
            xwriter.WriteElementString("Description", behaviour.Description);
            xwriter.WriteElementString("Outcome", behaviour.Outcome);
            xwriter.WriteElementString("Status", behaviour.Status);
            xwriter.WriteElementString("Activity", behaviour.Activity);
            // Positive is "0" here and "1" in the positive writer. Together with the n#/p# marker,
            // this is what distinguishes the two kinds in the shared DtBehaviour element.
            xwriter.WriteElementString("Positive", "0");
            xwriter.WriteElementString("Points", behaviour.Points.ToString());
            // SubjectId, GroupId and TTInstanceId are prefixed only when set, and are otherwise
            // written empty.
            if (!String.IsNullOrEmpty(behaviour.SubjectId))
            {
                xwriter.WriteElementString("SubjectId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.SubjectId);
            }
            else
            {
                xwriter.WriteElementString("SubjectId", "");
            }

            if (!String.IsNullOrEmpty(behaviour.GroupId))
            {
                xwriter.WriteElementString("GroupId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.GroupId);
            }
            else
            {
                xwriter.WriteElementString("GroupId", "");
            }

            if (!String.IsNullOrEmpty(behaviour.TimetableInstanceId))
            {
                xwriter.WriteElementString("TTInstanceId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.TimetableInstanceId);
            }
            else
            {
                xwriter.WriteElementString("TTInstanceId", "");
            }
            xwriter.WriteEndElement();
        }

        /// <summary>
        /// For each negative behaviour, a non-empty StudentIds list produces one element per
        /// student through WriteBehaviourNegativeSingle. Otherwise the method falls back to the
        /// first StudentUPN, and a behaviour with neither student ids nor a UPN writes nothing.
        /// </summary>
        public void WriteBehaviourNegative(List<Data.Behaviours.Negative> behaviours, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Behaviours.Negative behaviour in behaviours)
            {
                if (behaviour.StudentIds.Count > 0)
                {
                    foreach (string student_id in behaviour.StudentIds)
                    {
                        WriteBehaviourNegativeSingle(behaviour, extract, xwriter, student_id);
                    }
                }
                else
                {
                    // Fallback record: the student is identified by UPN, written unprefixed,
                    // instead of by a StudentID.
                    string student_upn = string.Empty;
                    string staff_id = string.Empty;
                    string type = string.Empty;

                    if (behaviour.StudentUPNs.Count > 0)
                    {
                        // Only the first UPN is used; any further UPNs in the list are ignored.
                        student_upn = behaviour.StudentUPNs[0];
                    }

                    if (behaviour.TeacherIds.Count > 0)
                    {
                        staff_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.TeacherIds[0];
                    }

                    if (behaviour.BehaviourTypes.Count > 0)
                    {
                        type = behaviour.BehaviourTypes[0];
                    }

                    // Without a UPN there is no student to attach the record to, so it is skipped.
                    if (!string.IsNullOrEmpty(student_upn))
                    {
                        xwriter.WriteStartElement("DtBehaviour");
                        // In this fallback the id has no "n#" marker, and the element has no
                        // SubjectId, GroupId or TTInstanceId, so its layout differs from the
                        // per-student form.
                        xwriter.WriteElementString("BehaviourID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.Id);
                        if (!String.IsNullOrEmpty(student_upn)) { xwriter.WriteElementString("StudentUPN", student_upn); }
                        xwriter.WriteElementString("StaffID", staff_id);
                        xwriter.WriteElementString("Date", !behaviour.Date.HasValue ? string.Empty : behaviour.Date.Value.ToString("dd/MM/yyyy 00:00:00"));
                        xwriter.WriteElementString("Type", type);
                        xwriter.WriteElementString("Location", behaviour.Location);
                        xwriter.WriteElementString("Time", behaviour.Time);
                        xwriter.WriteElementString("Description", behaviour.Description);
                        xwriter.WriteElementString("Outcome", behaviour.Outcome);
                        xwriter.WriteElementString("Status", behaviour.Status);
                        xwriter.WriteElementString("Activity", behaviour.Activity);
                        xwriter.WriteElementString("Positive", "0");
                        xwriter.WriteElementString("Points", behaviour.Points.ToString());
                        xwriter.WriteEndElement();
                    }
                }
            }
        }

        /// <summary>
        /// Positive counterpart of WriteBehaviourNegativeSingle. It uses the "p#" id marker and
        /// Positive "1", fills Outcome from Award, and always writes Location, Time and Status
        /// empty.
        /// </summary>
        private void WriteBehaviourPositiveSingle(Positive behaviour, Extract extract, XmlTextWriter xwriter, string student_id)
        {
            string staff_id = string.Empty;
            string type = string.Empty;

            if (behaviour.TeacherIds.Count > 0)
            {
                staff_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.TeacherIds[0];
            }

            if (behaviour.BehaviourTypes.Count > 0)
            {
                type = behaviour.BehaviourTypes[0];
            }
            xwriter.WriteStartElement("DtBehaviour");
            xwriter.WriteElementString("BehaviourID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + "p#" + behaviour.Id);
            xwriter.WriteElementString("StudentID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student_id);
            xwriter.WriteElementString("StaffID", staff_id);
            xwriter.WriteElementString("Date", !behaviour.Date.HasValue ? string.Empty : behaviour.Date.Value.ToString("dd/MM/yyyy 00:00:00"));
            xwriter.WriteElementString("Type", type);
            xwriter.WriteElementString("Location", String.Empty);
            xwriter.WriteElementString("Time", String.Empty);
            xwriter.WriteElementString("Description", behaviour.Description);
            // Outcome is filled from the behaviour's Award.
            xwriter.WriteElementString("Outcome", behaviour.Award);
            xwriter.WriteElementString("Status", String.Empty);
            xwriter.WriteElementString("Activity", behaviour.Activity);
            xwriter.WriteElementString("Positive", "1");
            xwriter.WriteElementString("Points", behaviour.Points.ToString());
            if (!String.IsNullOrEmpty(behaviour.SubjectId))
            {
                xwriter.WriteElementString("SubjectId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.SubjectId);
            }
            else
            {
                xwriter.WriteElementString("SubjectId", "");
            }
            
            if (!String.IsNullOrEmpty(behaviour.GroupId))
            {
                xwriter.WriteElementString("GroupId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.GroupId);
            }
            else
            {
                xwriter.WriteElementString("GroupId", "");
            }
            
            if (!String.IsNullOrEmpty(behaviour.TimetableInstanceId))
            {
                xwriter.WriteElementString("TTInstanceId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.TimetableInstanceId);
            }
            else
            {
                xwriter.WriteElementString("TTInstanceId", "");
            }
            
            xwriter.WriteEndElement();
        }

        /// <summary>
        /// Same dispatch as WriteBehaviourNegative: one element per student when StudentIds has
        /// entries, otherwise a single UPN-keyed element, or nothing when there is no UPN either.
        /// </summary>
        public void WriteBehaviourPositive(List<Data.Behaviours.Positive> behaviours, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Behaviours.Positive behaviour in behaviours)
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
                    string staff_id = string.Empty;
                    string type = string.Empty;

                    if (behaviour.StudentUPNs.Count > 0)
                    {
                        student_upn = behaviour.StudentUPNs[0];
                    }

                    if (behaviour.TeacherIds.Count > 0)
                    {
                        staff_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.TeacherIds[0];
                    }

                    if (behaviour.BehaviourTypes.Count > 0)
                    {
                        type = behaviour.BehaviourTypes[0];
                    }

                    if (!string.IsNullOrEmpty(student_upn))
                    {
                        xwriter.WriteStartElement("DtBehaviour");
                        // As in the negative fallback, the id here carries no "p#" marker and the
                        // element has no subject, group or instance links.
                        xwriter.WriteElementString("BehaviourID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + behaviour.Id);
                        if (!String.IsNullOrEmpty(student_upn)) { xwriter.WriteElementString("StudentUPN", student_upn); }
                        xwriter.WriteElementString("StaffID", staff_id);
                        xwriter.WriteElementString("Date", !behaviour.Date.HasValue ? string.Empty : behaviour.Date.Value.ToString("dd/MM/yyyy 00:00:00"));
                        xwriter.WriteElementString("Type", type);
                        xwriter.WriteElementString("Location", String.Empty);
                        xwriter.WriteElementString("Time", String.Empty);
                        xwriter.WriteElementString("Description", behaviour.Description);
                        xwriter.WriteElementString("Outcome", behaviour.Award);
                        xwriter.WriteElementString("Status", String.Empty);
                        xwriter.WriteElementString("Activity", behaviour.Activity);
                        xwriter.WriteElementString("Positive", "1");
                        xwriter.WriteElementString("Points", behaviour.Points.ToString());
                        xwriter.WriteEndElement();
                    }
                }
            }
        }
        #endregion
        #region Assessment
        /// <summary>
        /// Writes each assessment aspect. GradesetId is prefixed only when present, while
        /// ColumnName is the prefixed SubjectId with no emptiness check.
        /// </summary>
        public void WriteAssessmentAspects(List<Data.Assessment.Aspect> aspects, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Assessment.Aspect aspect in aspects)
            {
                xwriter.WriteStartElement("DtAspects");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + aspect.Id);

                if (!String.IsNullOrEmpty(aspect.GradesetId))
                {
                    xwriter.WriteElementString("GradesetId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + aspect.GradesetId);
                }
                else
                {
                    xwriter.WriteElementString("GradesetId", String.Empty);
                }

                xwriter.WriteElementString("AspectName", aspect.Name);
                xwriter.WriteElementString("ColumnName", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + aspect.SubjectId);
                xwriter.WriteElementString("Description", aspect.Description);
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Results write their Label as Value and link to the student, aspect, result set and grade
        /// by prefixed id. The optional links are written empty when unset.
        /// </summary>
        public void WriteAssessmentResults(List<Data.Assessment.Result> results, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Assessment.Result result in results)
            {
                xwriter.WriteStartElement("DtResults");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + result.Id);
                xwriter.WriteElementString("Value", result.Label);
                xwriter.WriteElementString("StudentId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + result.StudentId);

                // A null or MinValue date is written as the fixed "00/00/0000 00:00:00" text. Any
                // other date is written with a literal zero time.
                if (
                    (result.Date == null)
                    ||
                    (result.Date.Value == DateTime.MinValue)
                    )
                {
                    xwriter.WriteElementString("Date", "00/00/0000 00:00:00");
                }
                else
                {
                    xwriter.WriteElementString("Date", result.Date.Value.ToString("dd/MM/yyyy 00:00:00"));
                }

                if (!String.IsNullOrEmpty(result.AspectId))
                {
                    xwriter.WriteElementString("AspectId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + result.AspectId);
                }
                else
                {
                    xwriter.WriteElementString("AspectId", "");
                }

                if (!String.IsNullOrEmpty(result.ResultSetId))
                {
                    xwriter.WriteElementString("ResultSetId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + result.ResultSetId);
                }
                else
                {
                    xwriter.WriteElementString("ResultSetId", "");
                }

                if (!String.IsNullOrEmpty(result.GradeId))
                {
                    xwriter.WriteElementString("GradeId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + result.GradeId);
                }
                else
                {
                    xwriter.WriteElementString("GradeId", "");
                }
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Result sets fall back to the zero-date text when a start or end date is null or
        /// MinValue. Otherwise the real time of day is kept, unlike result dates.
        /// </summary>
        public void WriteAssessmentResultsets(List<Data.Assessment.Resultset> resultsets, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Assessment.Resultset resultset in resultsets)
            {
                xwriter.WriteStartElement("DtResultsets");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + resultset.Id);
                xwriter.WriteElementString("Name", resultset.Name);
                xwriter.WriteElementString("Description", resultset.Description);
                xwriter.WriteElementString("KeyStage", resultset.KeyStage);

                if (resultset.StartDate != null && resultset.StartDate.Value != DateTime.MinValue)
                {
                    xwriter.WriteElementString("StartDate", resultset.StartDate.Value.ToString("dd/MM/yyyy HH:mm:ss"));
                }
                else
                {
                    xwriter.WriteElementString("StartDate", "00/00/0000 00:00:00");
                }

                if (resultset.EndDate != null && resultset.EndDate.Value != DateTime.MinValue)
                {
                    xwriter.WriteElementString("EndDate", resultset.EndDate.Value.ToString("dd/MM/yyyy HH:mm:ss"));
                }
                else
                {
                    xwriter.WriteElementString("EndDate", "00/00/0000 00:00:00");
                }
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes every DtMarkSheets header first, then loops over the sheets again for their
        /// entries, so in the output all sheet headers come before any entry element.
        /// </summary>
        public void WriteAssessmentMarkSheets(List<Data.Assessment.MarkSheet> marksheets, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Assessment.MarkSheet marksheet in marksheets)
            {
                xwriter.WriteStartElement("DtMarkSheets");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + marksheet.Id);
                xwriter.WriteElementString("Description", marksheet.Description);
                xwriter.WriteEndElement();
            }

            foreach (Data.Assessment.MarkSheet marksheet in marksheets)
            {
                // A sheet whose Entries list is empty gets a DtMarkSheets header but no entry
                // elements.
                foreach (Data.Assessment.MarkSheetEntry entry in marksheet.Entries)
                {
                    xwriter.WriteStartElement("DtMarkSheetEntries");
                    // The entry ID is built from the sheet, aspect and student ids, with the
                    // prefix only at the front. Sheet "M1", aspect "A2", student "S3" and prefix
                    // "P-" give "P-M1/A2/S3". Two entries for the same aspect and student on one
                    // sheet would share this ID.
                    xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + marksheet.Id + "/" + entry.AspectId + "/" + entry.StudentId);
                    xwriter.WriteElementString("MarkSheetId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + marksheet.Id);
                    xwriter.WriteElementString("AspectId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + entry.AspectId);
                    xwriter.WriteElementString("ResultId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + entry.ResultId);
                    xwriter.WriteElementString("StudentId", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + entry.StudentId);
                    xwriter.WriteEndElement();
                }
            }
        }

        /// <summary>
        /// Writes one empty DtAspectGroup element per group; no group data is included.
        /// </summary>
        public void WriteAssessmentGroups(List<Data.Assessment.Group> groups, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Assessment.Group group in groups)
            {
                xwriter.WriteStartElement("DtAspectGroup");
                xwriter.WriteEndElement();
            }
        }
        #endregion
        #region Attendance
        /// <summary>
        /// Attendance codes are written as DtLessonCodes with Type fixed to "Code". Positive holds
        /// the value returned by the code's StatisticalMeaningId method, and IsLesson holds its
        /// ToString text.
        /// </summary>
        public void WriteAttendanceCodes(List<Data.Attendance.Code> codes, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Attendance.Code code in codes)
            {
                xwriter.WriteStartElement("DtLessonCodes");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + code.Id);
                xwriter.WriteElementString("Type", "Code");
                xwriter.WriteElementString("Description", code.Description);
                xwriter.WriteElementString("Positive", code.StatisticalMeaningId().ToString());
                xwriter.WriteElementString("Mark", code.Mark.ToString());
                xwriter.WriteElementString("IsLesson", code.IsLesson.ToString());
                xwriter.WriteEndElement();

            }
        }

        /// <summary>
        /// Writes one DtAttendanceReg per mark. A missing date is written empty, and AMPM and Mark
        /// go through ToString.
        /// </summary>
        public void WriteAttendanceRegistration(List<Data.Attendance.Registration> reg_marks, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Attendance.Registration reg_mark in reg_marks)
            {
                xwriter.WriteStartElement("DtAttendanceReg");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + reg_mark.Id);
                xwriter.WriteElementString("StudentID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + reg_mark.StudentId);
                // Registration dates keep their time of day, unlike behaviour and result dates,
                // which print a zero time.
                xwriter.WriteElementString("Date", !reg_mark.Date.HasValue ? string.Empty : reg_mark.Date.Value.ToString("dd/MM/yyyy HH:mm:ss"));
                xwriter.WriteElementString("AMPM", reg_mark.AMPM.ToString());
                xwriter.WriteElementString("Mark", reg_mark.Mark.ToString());
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Lesson marks link to a student and a period instance by prefixed id; PeriodInstanceID is
        /// taken from the mark's TimetableInstanceId.
        /// </summary>
        public void WriteAttendanceLesson(List<Data.Attendance.Lesson> lesson_marks, Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Attendance.Lesson lesson_mark in lesson_marks)
            {
                xwriter.WriteStartElement("DtAttendanceLessons");
                xwriter.WriteElementString("ID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + lesson_mark.Id);
                xwriter.WriteElementString("StudentID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + lesson_mark.StudentId);
                xwriter.WriteElementString("PeriodInstanceID", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + lesson_mark.TimetableInstanceId);
                xwriter.WriteElementString("Mark", lesson_mark.Mark.ToString());
                xwriter.WriteEndElement();
            }
        }

        public void WriteAttendanceSummaries(List<Data.Attendance.Summary> summaries, Extract extract, XmlTextWriter xwriter)
        {

            // The prefix is computed once before the loop, because neither the school nor the
            // controller flag changes inside it. The other writers call FrogIDPrefix for every id.
            string prefix = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix);
            foreach (Data.Attendance.Summary summary in summaries)
            {
                xwriter.WriteStartElement("DtAttendance");
                    xwriter.WriteElementString("StudentID", prefix + summary.StudentId);
                    // Each attendance count is written with plain ToString.
                    xwriter.WriteElementString("Present", summary.Present.ToString());
                    xwriter.WriteElementString("Authorised", summary.AuthorisedAbsent.ToString());
                    xwriter.WriteElementString("UnAuthorised", summary.UnauthorisedAbsent.ToString());
                    xwriter.WriteElementString("UnExplained", summary.UnexplainedAbsent.ToString());
                    xwriter.WriteElementString("LateBefore", summary.LateBefore.ToString());
                    xwriter.WriteElementString("LateAfter", summary.LateAfter.ToString());
                    xwriter.WriteElementString("ApprovedEdActivity", summary.EducationalActivity.ToString());
                xwriter.WriteEndElement();
            }
        }
        #endregion

        /// <summary>
        /// Returns the shared gateway, creating it on the first call with that call's controller.
        /// Later calls ignore their argument and get the first instance, so a different controller
        /// passed later has no effect.
        /// </summary>
        public static ExtractorGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new ExtractorGateway(controller);
            }

            return instance;
        }

        /// <summary>
        /// Writes one DtPupils per student, in the dictionary's enumeration order. ToList copies
        /// the values before the loop starts.
        /// </summary>
        private void Students(Dictionary<string, Student> students, Extract extract, XmlTextWriter xwriter)
        {
            string registration_id = string.Empty;

            foreach (Student student in students.Values.ToList())
            {
                registration_id = string.Empty;

                // RegID is the prefixed class registration id, or empty when the student has none.
                // Reg is always written empty.
                if (!string.IsNullOrEmpty(student.ClassRegistrationId))
                {
                    registration_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student.ClassRegistrationId;
                }

                string gender = string.Empty;

                // Gender maps to "M" or "F", and any other Gender value leaves it empty.
                if (student.Gender == Gender.Male)
                {
                    gender = "M";
                }
                else if (student.Gender == Gender.Female)
                {
                    gender = "F";
                }

                xwriter.WriteStartElement("DtPupils");
                xwriter.WriteElementString("Ref", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + student.Id);
                xwriter.WriteElementString("Forename", student.LegalForename);
                xwriter.WriteElementString("Forename2", student.MiddleName);
                xwriter.WriteElementString("Surname", student.LegalSurname);
                xwriter.WriteElementString("ChosenName", student.ChosenForename);
                xwriter.WriteElementString("ChosenSurname", student.ChosenSurname);
                // DateTime.MinValue marks a missing date of birth or admission and writes an empty
                // element. Real dates use dd/MM/yyyy with no time part.
                if (student.DateOfBirth != DateTime.MinValue)
                {
                    xwriter.WriteElementString("DOB", student.DateOfBirth.ToString("dd/MM/yyyy"));
                }
                else
                {
                    xwriter.WriteElementString("DOB", String.Empty);
                }
                xwriter.WriteElementString("Gender", gender);
                xwriter.WriteElementString("Reg", String.Empty);
                xwriter.WriteElementString("RegID", registration_id);
                // Year is the student's CurrentYear text as stored.
                xwriter.WriteElementString("Year", student.CurrentYear);
                if (student.DateOfAdmission != DateTime.MinValue)
                {
                    xwriter.WriteElementString("DOA", student.DateOfAdmission.ToString("dd/MM/yyyy"));
                }
                else
                {
                    xwriter.WriteElementString("DOA", String.Empty);
                }
                // UPN, ULN and admission number are copied unprefixed.
                xwriter.WriteElementString("UPN", student.UPN);
                xwriter.WriteElementString("ULN", student.ULN);
                xwriter.WriteElementString("ADDNO", student.AdmissionNumber);
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Writes staff under the element name given in section, so one layout serves both
        /// DtTeachers and DtStaff.
        /// </summary>
        private void Staffs(Dictionary<string, Staff> staffs, Extract extract, XmlTextWriter xwriter, string section)
        {
            string gender = string.Empty;

            foreach (Staff staff in staffs.Values.ToList())
            {
                // Reset for each staff member, so one person's gender is never carried over to the
                // next.
                gender = String.Empty;

                if (staff.Gender == Gender.Male)
                {
                    gender = "M";
                }
                else if (staff.Gender == Gender.Female)
                {
                    gender = "F";
                }

                xwriter.WriteStartElement(section);
                // Ref and Person_Id both hold the same prefixed staff id.
                xwriter.WriteElementString("Ref", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + staff.Id);
                xwriter.WriteElementString("Person_Id", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + staff.Id);
                xwriter.WriteElementString("Title", staff.Title);
                xwriter.WriteElementString("Forename", staff.LegalForename);
                xwriter.WriteElementString("Surname", staff.LegalSurname);
                xwriter.WriteElementString("ChosenForename", staff.ChosenForename);
                xwriter.WriteElementString("ChosenSurname", staff.ChosenSurname);

                if (staff.DateOfBirth != DateTime.MinValue)
                {
                    xwriter.WriteElementString("DOB", staff.DateOfBirth.ToString("dd/MM/yyyy"));
                }
                else
                {
                    xwriter.WriteElementString("DOB", String.Empty);
                }

                xwriter.WriteElementString("Gender", gender);
                xwriter.WriteElementString("StaffCode", staff.StaffCode);
                xwriter.WriteElementString("TeachingNumber", staff.TeachingNumber);
                // A null or empty username is written as the empty string.
                if (!string.IsNullOrEmpty(staff.Username))
                {
                    xwriter.WriteElementString("Username", staff.Username);
                }
                else
                {
                    xwriter.WriteElementString("Username", string.Empty);
                }

                xwriter.WriteEndElement();

            }
        }

        /// <summary>
        /// Teaching groups are the only DtClass rows with Start_Date, End_Date, Subject_Title and
        /// Subject_Code, all written empty. The subject is linked through Subject_Id when the group
        /// has one.
        /// </summary>
        private void WriteGroupTeachers(Extract extract, XmlTextWriter xwriter)
        {
            string subject_id = string.Empty;
            string teacher_id = string.Empty;

            foreach (Data.Groups.Teaching group in extract.GroupTeaching.Values.ToList())
            {
                // Reset on each pass, so a group without a subject or teacher does not reuse the
                // previous group's ids.
                subject_id = string.Empty;
                teacher_id = string.Empty;

                if (!String.IsNullOrEmpty(group.SubjectId))
                {
                    subject_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.SubjectId;
                }

                // Only the first listed teacher becomes Lecturer_Id, and an empty first id leaves
                // it empty.
                if (group.TeacherIds.Count > 0 && !String.IsNullOrEmpty(group.TeacherIds[0]))
                {
                    teacher_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.TeacherIds[0];
                }

                xwriter.WriteStartElement("DtClass");
                xwriter.WriteElementString("Class_Group_Id", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.Id);
                xwriter.WriteElementString("Class_Group_Name", group.Name);
                xwriter.WriteElementString("Lecturer_Id", teacher_id);
                xwriter.WriteElementString("Subject_Id", subject_id);
                xwriter.WriteElementString("Start_Date", string.Empty);
                xwriter.WriteElementString("End_Date", string.Empty);
                xwriter.WriteElementString("Subject_Title", string.Empty);
                xwriter.WriteElementString("Subject_Code", string.Empty);
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Registration groups carry their first teacher as Lecturer_Id and never a subject.
        /// </summary>
        private void WriteGroupRegistration(Extract extract, XmlTextWriter xwriter)
        {
            string teacher_id = string.Empty;

            foreach (Data.Groups.Registration group in extract.GroupRegistration.Values.ToList())
            {
                teacher_id = string.Empty;

                if (group.TeacherIds.Count > 0 && !String.IsNullOrEmpty(group.TeacherIds[0]))
                {
                    teacher_id = extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.TeacherIds[0];
                }

                xwriter.WriteStartElement("DtClass");
                xwriter.WriteElementString("Class_Group_Id", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.Id);
                xwriter.WriteElementString("Class_Group_Name", group.Name);
                xwriter.WriteElementString("Lecturer_Id", teacher_id);
                xwriter.WriteElementString("Subject_Id", string.Empty);
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// House groups have no teacher or subject, so those fields are written empty.
        /// </summary>
        private void WriteGroupHouse(Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Groups.House group in extract.GroupHouse.Values.ToList())
            {
                xwriter.WriteStartElement("DtClass");
                xwriter.WriteElementString("Class_Group_Id", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.Id);
                xwriter.WriteElementString("Class_Group_Name", group.Name);
                xwriter.WriteElementString("Lecturer_Id", string.Empty);
                xwriter.WriteElementString("Subject_Id", string.Empty);
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Year groups use the same bare DtClass layout as house groups.
        /// </summary>
        private void WriteGroupYear(Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Groups.Year group in extract.GroupYear.Values.ToList())
            {
                xwriter.WriteStartElement("DtClass");
                xwriter.WriteElementString("Class_Group_Id", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.Id);
                xwriter.WriteElementString("Class_Group_Name", group.Name);
                xwriter.WriteElementString("Lecturer_Id", string.Empty);
                xwriter.WriteElementString("Subject_Id", string.Empty);
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Other groups use the same bare DtClass layout as house and year groups.
        /// </summary>
        private void WriteGroupOther(Extract extract, XmlTextWriter xwriter)
        {
            foreach (Data.Groups.Other group in extract.GroupOther.Values.ToList())
            {
                xwriter.WriteStartElement("DtClass");
                xwriter.WriteElementString("Class_Group_Id", extract.School.FrogIDPrefix(controller.IncludeFrogPrefix) + group.Id);
                xwriter.WriteElementString("Class_Group_Name", group.Name);
                xwriter.WriteElementString("Lecturer_Id", string.Empty);
                xwriter.WriteElementString("Subject_Id", string.Empty);
                xwriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Empty body, so exam timetables produce no XML from this gateway.
        /// </summary>
        public void WriteExamTimetables(List<Data.ExamTimetable> exam_timetables, Extract extract, XmlTextWriter xwriter)
        {
        }
    }
}
