/*
 * Runs one scheduled extract for a school. RunExtract picks the version-specific writer's output
 * path and, when the schedule exports, an exporter; it then writes each enabled section to its own
 * XML file in the school's extract folder and exports that file straight after. Section and
 * WriteFile give every file the same shape: a header from the writer, then the section body.
 * Failure turns any section error into an exceptions file, which is also exported when possible.
 * The failure field carries the last section error across these calls, so PostNewExtract can
 * report the run as failed. Photos and documents are serialized as plain object lists instead of
 * going through the writer.
 */
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Exporters;
using FrogExtractorLibrary.Extractors;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace FrogExtractorLibrary
{
    /// <summary>
    /// Picks the platform-specific extractor for a school, writes each extract file under
    /// Extracts\&lt;school guid&gt;\ and hands it to the matching export.
    /// </summary>
    public class ExtractorGateway
    {
        /// <summary>
        /// Created on the first Instance call and reused for the rest of the process.
        /// </summary>
        static ExtractorGateway instance = null;

        /// <summary>
        /// The controller is the source of every data gateway, the logs, the settings and the
        /// installation path used below.
        /// </summary>
        Controller controller = null;

        /// <summary>
        /// The last failure of the current run; PostNewExtract reports it.
        /// </summary>
        Exception failure = null;

        /// <summary>
        /// The constructor is private, so Instance is the only way to obtain this gateway.
        /// </summary>
        ExtractorGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// The first caller's controller is kept for the life of the process.
        /// </summary>
        public static ExtractorGateway Instance(Controller controller)
        {
            if (ExtractorGateway.instance == null)
            {
                ExtractorGateway.instance = new ExtractorGateway(controller);
            }

            return ExtractorGateway.instance;
        }

        /// <summary>
        /// Any endpoint other than IAmLearning or FrogOS falls through to the V1 extractor.
        /// </summary>
        public IExtractorGateway GetCurrent(School school)
        {
            // Each branch returns that version's own singleton, so repeated calls for the same
            // endpoint reuse one writer.
            if (school.EndPoint == EndPoint.IAmLearning)
            {
                return Extractors.V3.ExtractorGateway.Instance(controller);
            }
            else if (school.EndPoint == EndPoint.FrogOS)
            {
                return Extractors.V2.ExtractorGateway.Instance(controller);
            }
            else
            {
                return Extractors.V1.ExtractorGateway.Instance(controller);
            }
        }

        /// <summary>
        /// An empty or unknown value gives Last, the first member.
        /// </summary>
        public ExtractDateType ParseDateType(string date_type)
        {
            ExtractDateType result;
            // Enum.TryParse ignores case, so specific and SPECIFIC both give Specific. It also
            // accepts a numeric string, which yields that number even when no member has that
            // value.
            Enum.TryParse(date_type, true, out result);
            return result;
        }

        public string ConvertDateType(ExtractDateType date_type)
        {
            return date_type.ToString();
        }

        /// <summary>
        /// An empty or unknown value gives Week1, the first member.
        /// </summary>
        public ExtractDateLast ParseDateLast(string date_last)
        {
            ExtractDateLast result;
            Enum.TryParse(date_last, true, out result);
            return result;
        }

        public string ConvertDateLast(ExtractDateLast date_last)
        {
            return date_last.ToString();
        }

        /// <summary>
        /// The start of a "last" period counted back from now. Without a school the current
        /// academic year is taken to start on 1 September; RunExtract uses the school's own year.
        /// </summary>
        public DateTime CalculateLastDate(string lastDate)
        {
            // Now is read once, so every branch measures from the same moment.
            DateTime now = DateTime.Now;

            switch (ParseDateLast(lastDate))
            {
                case ExtractDateLast.Week1:
                    return now.AddDays(-7);
                case ExtractDateLast.Weeks2:
                    return now.AddDays(-14);
                case ExtractDateLast.Month1:
                    // AddMonths keeps the day of the month when it can and otherwise uses the last
                    // valid day. For example, the 31st minus one month into a 30-day month gives
                    // the 30th.
                    return now.AddMonths(-1);
                case ExtractDateLast.Months3:
                    return now.AddMonths(-3);
                case ExtractDateLast.Months6:
                    return now.AddMonths(-6);
                default:
                    // This branch handles CurrentAcademicYear and every other value. In March it
                    // gives 1 September of the previous year; in September or later it gives 1
                    // September of the current year.
                    return new DateTime(now.Month >= 9 ? now.Year : now.Year - 1, 9, 1);
            }
        }

        /// <summary>
        /// The arguments of Extractor.exe that run this schedule for this school.
        /// </summary>
        public string GenerateCommandLine(School school, SchoolSchedule schedule)
        {
            // For example, guid g and key k give -S g -K k. Neither value is quoted.
            return "-S " + school.Guid.ToString() + " -K " + schedule.Key;
        }

        /// <summary>
        /// Runs every section the schedule turns on, each into its own file, and exports each one
        /// when the schedule exports. A failed section is reported and the others still run.
        /// </summary>
        public void RunExtract(IExtractorGateway extractor, Extract extract, SchoolSchedule schedule)
        {
            School school = extract.School;
            // These settings decide which parts of each section are written. The schedule decides
            // which sections run at all.
            SchoolSettingsExtract settings = school.Settings.Extract;
            ExporterGateway exporters = controller.Exporters();
            IExporterGateway exporter = null;
            Data.Admin.AcademicYear current_year = null;
            // Folder creates the school's directory now, before any section writes into it.
            string folder = Folder(school);

            // Clears any failure left from an earlier run on this shared instance, so
            // PostNewExtract reports only this run.
            failure = null;
            controller.Logs().ResetEmailNotifications();

            try
            {
                // A missing or failing academic-year lookup only produces a warning. current_year
                // then stays null, and Window falls back to CalculateLastDate's September rule.
                if (controller.Admin().AcademicYears().Has(school))
                {
                    current_year = controller.Admin().AcademicYears().Current(school);
                    school.AcademicYear = current_year.Name;
                }
            }
            catch (Exception exception)
            {
                controller.Logs().LogWarn(school, exception.Message);
            }

            // These lists point at the same paths the sections below write. They are set whether
            // or not each section runs.
            extract.BehaviourFiles = new List<FileInfo> { new FileInfo(Path.Combine(folder, "behaviour.xml")) };
            extract.AttendanceRegFiles = new List<FileInfo> { new FileInfo(Path.Combine(folder, "attendance_reg.xml")) };
            extract.AttendanceLessonFiles = new List<FileInfo> { new FileInfo(Path.Combine(folder, "attendance_lesson.xml")) };
            extract.AssessmentFiles = new List<FileInfo> { new FileInfo(Path.Combine(folder, "assessment_base.xml")) };

            try
            {
                // exporter stays null when the schedule does not export, and every export step
                // below is skipped on that null.
                if (schedule.Export)
                {
                    exporter = exporters.GetCurrent(school);
                    // A refused session throws into the outer catch, so no section is extracted in
                    // that run.
                    controller.Logs().LogInfo(school, exporter.PreNewExtract(school, schedule));
                }

                if (schedule.Basic.Extract)
                {
                    // Basic uses ExtractType.Throw and throw.xml, and its export needs only the
                    // school.
                    Section(extractor, extract, schedule, exporter, ExtractType.Throw, "throw.xml", school.Logs.Basic,
                        xwriter => WriteBasic(extractor, extract, xwriter),
                        () => exporters.RunBasicExport(exporter, school));
                }

                if (schedule.Behaviour.Extract)
                {
                    DateTime behaviour_from, behaviour_to;
                    // Each dated section computes its own window from its own schedule settings.
                    // The same window is passed to both extraction and export.
                    Window(schedule.Behaviour.DateType, schedule.Behaviour.LastDate, schedule.Behaviour.SpecificFrom, schedule.Behaviour.SpecificTo, current_year, out behaviour_from, out behaviour_to);
                    Section(extractor, extract, schedule, exporter, ExtractType.Behaviour, "behaviour.xml", school.Logs.Behaviour, xwriter =>
                    {
                        Gateways.Behaviour.NegativeGateway negative = controller.Behaviour().Negative();
                        Gateways.Behaviour.PositiveGateway positive = controller.Behaviour().Positive();

                        if (settings.Behaviour.Negative && (negative.HasByDates(school) || negative.HasLatest(school)))
                        {
                            // Extraction by dates wins when the gateway supports it. Otherwise the
                            // latest rows are taken and the window is not used for extraction.
                            extractor.WriteBehaviourNegative(negative.HasByDates(school) ? negative.ExtractByDates(school, behaviour_from, behaviour_to) : negative.ExtractLatest(school), extract, xwriter);
                        }

                        if (settings.Behaviour.Positive && (positive.HasByDates(school) || positive.HasLatest(school)))
                        {
                            extractor.WriteBehaviourPositive(positive.HasByDates(school) ? positive.ExtractByDates(school, behaviour_from, behaviour_to) : positive.ExtractLatest(school), extract, xwriter);
                        }
                    }, () => exporters.RunBehaviourExport(exporter, extract, behaviour_from, behaviour_to));
                }

                if (schedule.AttendanceReg.Extract)
                {
                    DateTime reg_from, reg_to;
                    Window(schedule.AttendanceReg.DateType, schedule.AttendanceReg.LastDate, schedule.AttendanceReg.SpecificFrom, schedule.AttendanceReg.SpecificTo, current_year, out reg_from, out reg_to);
                    Section(extractor, extract, schedule, exporter, ExtractType.Attendance_Reg, "attendance_reg.xml", school.Logs.AttendanceRegistration, xwriter =>
                    {
                        Gateways.Attendance.CodesGateway codes = controller.Attendance().Codes();
                        Gateways.Attendance.RegistrationsGateway registrations = controller.Attendance().Registrations();

                        if (settings.Attendance.RegistrationCodes && codes.HasRegistration(school))
                        {
                            // Codes are written before registration marks in the same file. Each
                            // code dictionary is flattened to its values in the dictionary's
                            // enumeration order.
                            extractor.WriteAttendanceCodes(codes.ExtractRegistration(school).Values.ToList(), extract, xwriter);
                        }

                        if (settings.Attendance.Registration && (registrations.HasByDates(school) || registrations.HasLatest(school)))
                        {
                            // The same dates-or-latest choice as for behaviour applies here, using
                            // this section's own window.
                            extractor.WriteAttendanceRegistration(registrations.HasByDates(school) ? registrations.ExtractByDates(school, reg_from, reg_to) : registrations.ExtractLatest(school), extract, xwriter);
                        }
                    }, () => exporters.RunAttendanceRegistrationExport(exporter, extract, reg_from, reg_to));
                }

                if (schedule.AttendanceLes.Extract)
                {
                    DateTime lesson_from, lesson_to;
                    Window(schedule.AttendanceLes.DateType, schedule.AttendanceLes.LastDate, schedule.AttendanceLes.SpecificFrom, schedule.AttendanceLes.SpecificTo, current_year, out lesson_from, out lesson_to);
                    Section(extractor, extract, schedule, exporter, ExtractType.Attendance_Lesson, "attendance_lesson.xml", school.Logs.AttendanceLesson, xwriter =>
                    {
                        Gateways.Attendance.CodesGateway codes = controller.Attendance().Codes();
                        Gateways.Attendance.LessonsGateway lessons = controller.Attendance().Lessons();

                        if (settings.Attendance.LessonCodes && codes.HasLesson(school))
                        {
                            extractor.WriteAttendanceCodes(codes.ExtractLesson(school).Values.ToList(), extract, xwriter);
                        }

                        if (settings.Attendance.Lessons && (lessons.HasByDates(school) || lessons.HasLatest(school)))
                        {
                            // The same dates-or-latest choice applies here, with the lesson
                            // window.
                            extractor.WriteAttendanceLesson(lessons.HasByDates(school) ? lessons.ExtractByDates(school, lesson_from, lesson_to) : lessons.ExtractLatest(school), extract, xwriter);
                        }
                    }, () => exporters.RunAttendanceLessonExport(exporter, extract, lesson_from, lesson_to));
                }

                if (schedule.Assessment.Extract)
                {
                    DateTime assessment_from, assessment_to;
                    Window(schedule.Assessment.DateType, schedule.Assessment.LastDate, schedule.Assessment.SpecificFrom, schedule.Assessment.SpecificTo, current_year, out assessment_from, out assessment_to);
                    Section(extractor, extract, schedule, exporter, ExtractType.Assessment, "assessment_base.xml", school.Logs.Assessment, xwriter =>
                    {
                        Gateways.AssessmentGateway assessment = controller.Assessment();

                        if (settings.Assessment.Aspects && assessment.Aspects().Has(school))
                        {
                            extractor.WriteAssessmentAspects(assessment.Aspects().Extract(school).Values.ToList(), extract, xwriter);
                        }

                        if (settings.Assessment.ResultSets && assessment.Resultsets().Has(school))
                        {
                            extractor.WriteAssessmentResultsets(assessment.Resultsets().Extract(school).Values.ToList(), extract, xwriter);
                        }

                        if (settings.Assessment.Results && (assessment.Results().HasByDates(school) || assessment.Results().HasLatest(school)))
                        {
                            // The same dates-or-latest choice applies here, with the assessment
                            // window.
                            extractor.WriteAssessmentResults(assessment.Results().HasByDates(school) ? assessment.Results().ExtractByDates(school, assessment_from, assessment_to) : assessment.Results().ExtractLatest(school), extract, xwriter);
                        }

                        // Groups are written whenever the gateway has them. Unlike the three parts
                        // above, no setting controls them.
                        if (assessment.Groups().Has(school))
                        {
                            extractor.WriteAssessmentGroups(assessment.Groups().Extract(school).Values.ToList(), extract, xwriter);
                        }
                    }, () => exporters.RunAssessmentExport(exporter, extract, assessment_from, assessment_to));
                }

                // Photos need all three: the schedule flag, the school setting and gateway
                // support.
                if (schedule.Photos.Staff && settings.Users.Staff.Photos && controller.Users().Staff().Photos().Has(school))
                {
                    // PhotosStaffExtract reports its own errors, so the export call below runs
                    // whether or not the file was written.
                    PhotosStaffExtract(extractor, extract, schedule, exporter);
                    if (exporter != null)
                    {
                        exporters.PhotosStaffExport(exporter, school);
                    }
                }

                if (schedule.Photos.Students && settings.Users.Students.Photos && controller.Users().Students().Photos().Has(school))
                {
                    // The same applies to student photos: the export runs after the extract
                    // whatever its outcome.
                    PhotosStudentsExtract(extractor, extract, schedule, exporter);
                    if (exporter != null)
                    {
                        exporters.PhotosStudentsExport(exporter, school);
                    }
                }

                // This is reached only when nothing escaped a section. failure is non-null if any
                // section reported an error, and that marks the whole extract as failed.
                if (exporter != null)
                {
                    controller.Logs().LogInfo(school, exporter.PostNewExtract(school, failure));
                }
            }
            catch (Exception exception)
            {
                // Anything escaping to here ends the run: the remaining sections are skipped and
                // PostNewExtract is not sent. This includes a refused session and an error thrown
                // by an export step.
                controller.Logs().LogError(school, exception.Message);
                // The error is recorded under ExtractType.Throw, whichever section was running.
                controller.WriteException(school, ExtractType.Throw, exception);
            }

            // These two calls run whether the run succeeded or not, so the mail is sent and the
            // school is saved even after an outer failure.
            controller.Logs().SendEmail(school);
            controller.Settings().Schools().Save(school);
        }

        public void PhotosStaffExtract(IExtractorGateway extractor, Extract extract)
        {
            // Passes a blank schedule and no exporter. The file is written, and a failure still
            // writes an exceptions file, but nothing is uploaded.
            PhotosStaffExtract(extractor, extract, new SchoolSchedule(), null);
        }

        public void PhotosStudentsExtract(IExtractorGateway extractor, Extract extract)
        {
            PhotosStudentsExtract(extractor, extract, new SchoolSchedule(), null);
        }

        /// <summary>
        /// Saves the school's documents changed since from (FrogOS only) and lists them in
        /// documents.xml for DocumentsExport.
        /// </summary>
        public void DocumentsExtract(IExtractorGateway extractor, Extract extract, DateTime from, List<string> categories)
        {
            School school = extract.School;

            // The divider line separates this block from other sections in the school's log.
            controller.Logs().LogLine(school, "-");
            controller.Logs().LogInfo(school, "Documents Extract (" + school.Name + ") From: " + from.ToString());
            try
            {
                // categories become the first filter list; the second filter is always empty here.
                // The window runs from the given start up to the current time.
                List<Data.Document> documents = controller.Documents().ExtractDocuments(school, from, DateTime.Now, categories.Cast<object>().ToList(), new List<object>());

                // SaveDocumentLocally writes each file to the Documents folder of the installation.
                Directory.CreateDirectory(Path.Combine(controller.InstallationPath(), "Documents"));
                foreach (Data.Document document in documents)
                {
                    // A single failed save stops the loop, so documents.xml is not written for
                    // this run.
                    if (!controller.Documents().SaveDocumentLocally(document))
                    {
                        throw new Exception("Save failed: " + document.LocalFilename);
                    }
                }

                // The list is written only after every file was saved, so it never names a file
                // that failed to save.
                Serialize(school, "documents.xml", documents);
            }
            catch (Exception exception)
            {
                // A blank schedule and a null exporter mean the exceptions file is written but not
                // uploaded. This call also sets the shared failure field.
                Failure(extractor, extract, new SchoolSchedule(), null, ExtractType.Documents, school.Logs.Documents, exception);
            }
        }

        void PhotosStaffExtract(IExtractorGateway extractor, Extract extract, SchoolSchedule schedule, IExporterGateway exporter)
        {
            School school = extract.School;

            controller.Logs().LogLine(school, "-");
            controller.Logs().LogInfo(school, "Staff Photos Extract (" + school.Name + ")");
            try
            {
                // The photo dictionary is flattened to its values in enumeration order and
                // replaces any earlier photos_staff.xml.
                Serialize(school, "photos_staff.xml", controller.Users().Staff().Photos().ExtractPhotos(school).Values.ToList());
            }
            catch (Exception exception)
            {
                Failure(extractor, extract, schedule, exporter, ExtractType.Photos_Staff, school.Logs.PhotosStaff, exception);
            }
        }

        void PhotosStudentsExtract(IExtractorGateway extractor, Extract extract, SchoolSchedule schedule, IExporterGateway exporter)
        {
            School school = extract.School;

            controller.Logs().LogLine(school, "-");
            controller.Logs().LogInfo(school, "Students Photos Extract (" + school.Name + ")");
            try
            {
                // The same flattening applies here, and the result replaces any earlier
                // photos_students.xml.
                Serialize(school, "photos_students.xml", controller.Users().Students().Photos().ExtractPhotos(school).Values.ToList());
            }
            catch (Exception exception)
            {
                Failure(extractor, extract, schedule, exporter, ExtractType.Photos_Student, school.Logs.PhotosStudents, exception);
            }
        }

        /// <summary>
        /// Fills the extract from every gateway the school's settings and the gateway allow, then
        /// writes the basic sections in the order the platform reads them.
        /// </summary>
        void WriteBasic(IExtractorGateway extractor, Extract extract, XmlTextWriter xwriter)
        {
            School school = extract.School;
            SchoolSettingsExtract settings = school.Settings.Extract;
            Gateways.UsersGateway users = controller.Users();
            Gateways.GroupsGateway groups = controller.Groups();
            Gateways.Users.ParentsGateway parent_gateway = users.Parents();

            // When this is off, extract.AcademicYears is left unset here. The null check before
            // WriteAcademicYears further down handles that case.
            if (settings.Admin.AcademicYears && controller.Admin().AcademicYears().Has(school))
            {
                extract.AcademicYears = controller.Admin().AcademicYears().Extract(school);
            }

            // Each category is filled only when both the school setting and the gateway allow it.
            // Otherwise that extract property is left as it was.
            if (settings.Users.Students.Active && users.Students().HasActive(school)) extract.StudentsActive = users.Students().ExtractActive(school);
            if (settings.Users.Students.Pre && users.Students().HasPre(school)) extract.StudentsPre = users.Students().ExtractPre(school);
            if (settings.Users.Students.Leavers && users.Students().HasLeavers(school)) extract.StudentsLeavers = users.Students().ExtractLeavers(school);
            if (settings.Users.Students.DualReg && users.Students().HasDualReg(school)) extract.StudentsDualReg = users.Students().ExtractDualReg(school);
            if (settings.Users.Students.Guest && users.Students().HasGuest(school)) extract.StudentsGuest = users.Students().ExtractGuest(school);

            // Staff categories follow the same rule. Each is stored in its own extract property
            // for WriteStaff to read.
            if (settings.Users.Staff.Teaching && users.Staff().HasTeaching(school)) extract.StaffTeaching = users.Staff().ExtractTeaching(school);
            if (settings.Users.Staff.PreAdminTeaching && users.Staff().HasPreAdminTeaching(school)) extract.StaffPreAdminTeaching = users.Staff().ExtractPreAdminTeaching(school);
            if (settings.Users.Staff.NonTeaching && users.Staff().HasNonTeaching(school)) extract.StaffNonteaching = users.Staff().ExtractNonTeaching(school);
            if (settings.Users.Staff.PreAdminNonTeaching && users.Staff().HasPreAdminNonTeaching(school)) extract.StaffPreAdminNonteaching = users.Staff().ExtractPreAdminNonTeaching(school);
            if (settings.Users.Staff.SupplyTeachers && users.Staff().HasSupplyTeachers(school)) extract.StaffSupply = users.Staff().ExtractSupplyTeachers(school);

            // Parents from the four sources are merged into one dictionary keyed by id, in the
            // order shown. The last source to contain an id wins, so guest data overrides DualReg,
            // which overrides PreAdmin, which overrides the plain list.
            Dictionary<string, Parent> parents = new Dictionary<string, Parent>();
            // Relationships are simply appended, so a link that appears in two sources is listed
            // twice.
            List<Data.Users.Relationships.Parents> relationships = new List<Data.Users.Relationships.Parents>();
            if (settings.Users.Parents && parent_gateway.Has(school)) Merge(parents, parent_gateway.ExtractParents(school));
            if (settings.Users.PreAdminParents && parent_gateway.HasPreAdmin(school)) Merge(parents, parent_gateway.ExtractPreAdminParents(school));
            if (settings.Users.DualRegParents && parent_gateway.HasDualReg(school)) Merge(parents, parent_gateway.ExtractDualRegParents(school));
            if (settings.Users.GuestParents && parent_gateway.HasGuest(school)) Merge(parents, parent_gateway.ExtractGuestParents(school));
            if (settings.Users.ParentRelationships && parent_gateway.Relationships().Has(school)) relationships.AddRange(parent_gateway.Relationships().Extract(school));
            if (settings.Users.PreAdminParentRelationships && parent_gateway.Relationships().HasPreAdmin(school)) relationships.AddRange(parent_gateway.Relationships().ExtractPreAdmin(school));
            if (settings.Users.DualRegParentRelationships && parent_gateway.Relationships().HasDualReg(school)) relationships.AddRange(parent_gateway.Relationships().ExtractDualReg(school));
            if (settings.Users.GuestParentRelationships && parent_gateway.Relationships().HasGuest(school)) relationships.AddRange(parent_gateway.Relationships().ExtractGuest(school));

            // Group headers are stored on the extract, and WriteGroups reads them from there.
            if (settings.Groups.Teaching && groups.Teaching().Has(school)) extract.GroupTeaching = groups.Teaching().Extract(school);
            if (settings.Groups.Registration && groups.Registration().Has(school)) extract.GroupRegistration = groups.Registration().Extract(school);
            if (settings.Groups.House && groups.House().Has(school)) extract.GroupHouse = groups.House().Extract(school);
            if (settings.Groups.Year && groups.Year().Has(school)) extract.GroupYear = groups.Year().Extract(school);
            if (settings.Groups.Other && groups.Other().Has(school)) extract.GroupOther = groups.Other().Extract(school);

            // The member lists start empty instead of null, so ByGroup and the member writers
            // always receive a list, possibly an empty one.
            List<Data.Groups.Members.Teaching> members_teaching = new List<Data.Groups.Members.Teaching>();
            List<Data.Groups.Members.Registration> members_registration = new List<Data.Groups.Members.Registration>();
            List<Data.Groups.Members.House> members_house = new List<Data.Groups.Members.House>();
            List<Data.Groups.Members.Year> members_year = new List<Data.Groups.Members.Year>();
            List<Data.Groups.Members.Other> members_other = new List<Data.Groups.Members.Other>();
            if (settings.GroupMembers.Teaching && groups.Members().Teaching().Has(school)) members_teaching = groups.Members().Teaching().Extract(school);
            if (settings.GroupMembers.Registration && groups.Members().Registration().Has(school)) members_registration = groups.Members().Registration().Extract(school);
            if (settings.GroupMembers.House && groups.Members().House().Has(school)) members_house = groups.Members().House().Extract(school);
            if (settings.GroupMembers.Year && groups.Members().Year().Has(school)) members_year = groups.Members().Year().Extract(school);
            if (settings.GroupMembers.Other && groups.Members().Other().Has(school)) members_other = groups.Members().Other().Extract(school);
            // The grouped dictionaries are stored on the extract before any writing. The flat
            // lists are passed separately to the member writers below.
            extract.MembersTeaching = ByGroup(members_teaching);
            extract.MembersReg = ByGroup(members_registration);
            extract.MembersHouse = ByGroup(members_house);
            extract.MembersYear = ByGroup(members_year);
            extract.MembersOther = ByGroup(members_other);

            // Open and Close are called even when nothing is written between them.
            extractor.OpenAdmin(extract, xwriter);
            if (extract.AcademicYears != null)
            {
                extractor.WriteAcademicYears(extract.AcademicYears.Values.ToList(), extract, xwriter);
            }
            extractor.CloseAdmin(extract, xwriter);

            // Students and staff come from the extract properties filled above. Parents come from
            // the merged local collections.
            extractor.OpenUsers(extract, xwriter);
            extractor.WriteStudents(extract, xwriter);
            extractor.WriteStaff(extract, xwriter);
            extractor.WriteParents(parents, relationships, extract, xwriter);
            extractor.CloseUsers(extract, xwriter);

            // Group headers are written before their members. Each member writer gets its flat
            // list, which may be empty.
            extractor.WriteGroups(extract, xwriter);
            extractor.WriteGroupTeachingMembers(members_teaching, extract, xwriter);
            extractor.WriteGroupRegistrationMembers(members_registration, extract, xwriter);
            extractor.WriteGroupHouseMembers(members_house, extract, xwriter);
            extractor.WriteGroupYearMembers(members_year, extract, xwriter);
            extractor.WriteGroupOtherMembers(members_other, extract, xwriter);

            // Addresses, rooms, gradesets and the later parts follow the same rule: a setting and
            // gateway support are both required.
            if (settings.Addresses && controller.Addresses().Has(school))
            {
                extractor.WriteAddresses(controller.Addresses().Extract(school).Values.ToList(), extract, xwriter);
            }

            // Full subjects take priority. Active subjects are written only when the full set is
            // switched off or unavailable, so the two are never both written.
            if (settings.Subjects.Full && controller.Subjects().HasFull(school))
            {
                extractor.WriteSubjects(controller.Subjects().ExtractFull(school).Values.ToList(), extract, xwriter);
            }
            else if (settings.Subjects.Active && controller.Subjects().HasActive(school))
            {
                extractor.WriteSubjects(controller.Subjects().ExtractActive(school).Values.ToList(), extract, xwriter);
            }

            if (settings.Rooms && controller.Rooms().Has(school))
            {
                extractor.WriteRooms(controller.Rooms().Extract(school).Values.ToList(), extract, xwriter);
            }

            if (settings.Gradesets.Gradesets && controller.Gradesets().Has(school))
            {
                extractor.WriteGradesets(controller.Gradesets().Extract(school).Values.ToList(), extract, xwriter);
            }
            if (settings.Gradesets.History && controller.Gradesets().History().Has(school))
            {
                extractor.WriteGradesetHistory(controller.Gradesets().History().Extract(school).Values.ToList(), extract, xwriter);
            }
            if (settings.Gradesets.Grades && controller.Gradesets().Grades().Has(school))
            {
                // Grades are passed in the form the gateway returns them, not flattened to values
                // like the two calls above.
                extractor.WriteGradesetGrades(controller.Gradesets().Grades().Extract(school), extract, xwriter);
            }

            Gateways.TimetablesGateway timetables = controller.Timetables();
            extractor.OpenTimetables(extract, xwriter);
            // Days, periods, lessons and instances are each written only when enabled and
            // available, always between the one OpenTimetables and CloseTimetables pair.
            if (settings.Timetables.Days && timetables.Days().Has(school)) extractor.WriteTimetableDays(timetables.Days().Extract(school), extract, xwriter);
            if (settings.Timetables.Periods && timetables.Periods().Has(school)) extractor.WriteTimetablePeriods(timetables.Periods().Extract(school).Values.ToList(), extract, xwriter);
            if (settings.Timetables.Lessons && timetables.Lessons().Has(school)) extractor.WriteTimetableLessons(timetables.Lessons().Extract(school), extract, xwriter);
            if (settings.Timetables.Instances && timetables.Instances().Has(school)) extractor.WriteTimetableInstances(timetables.Instances().Extract(school), extract, xwriter);
            extractor.CloseTimetables(extract, xwriter);

            // The attendance summary goes into the basic file, not into either attendance section
            // file.
            if (settings.Attendance.Summary && controller.Attendance().Registrations().HasSummary(school))
            {
                extractor.WriteAttendanceSummaries(controller.Attendance().Registrations().ExtractSummary(school), extract, xwriter);
            }

            // Exam timetables are written last, after everything else in the basic file.
            if (settings.ExamTimetables && controller.ExamTimetables().Has(school))
            {
                extractor.WriteExamTimetables(controller.ExamTimetables().Extract(school).Values.ToList(), extract, xwriter);
            }
        }

        /// <summary>
        /// Writes one section file and exports it; an extraction failure is reported instead and
        /// nothing is exported for the section.
        /// </summary>
        void Section(IExtractorGateway extractor, Extract extract, SchoolSchedule schedule, IExporterGateway exporter, ExtractType type, string file_name, SchoolLogsExport log, Action<XmlTextWriter> write, Action export)
        {
            controller.Logs().LogLine(extract.School, "-");
            // The heading uses the ExtractType name, for example Behaviour Extract followed by the
            // school name.
            controller.Logs().LogInfo(extract.School, type.ToString() + " Extract (" + extract.School.Name + ")");
            try
            {
                // Only writing is guarded here. An exception from export() below propagates to
                // RunExtract's outer catch.
                WriteFile(extractor, extract, schedule, type, file_name, write);
            }
            catch (Exception exception)
            {
                Failure(extractor, extract, schedule, exporter, type, log, exception);
                // Returning here skips the export for a section whose file failed. Failure has
                // already tried to export the exceptions file instead.
                return;
            }

            // A null exporter means the schedule does not export, so the file just stays in the
            // extract folder.
            if (exporter != null)
            {
                export();
            }
        }

        /// <summary>
        /// Writes the extractor's header, closes the header element it leaves open (V1
        /// DtConfiguration, V2/V3 Info) and lets write fill the rest of the root element.
        /// </summary>
        string WriteFile(IExtractorGateway extractor, Extract extract, SchoolSchedule schedule, ExtractType type, string file_name, Action<XmlTextWriter> write)
        {
            // The file name is relative to the school's folder, so sections with different names
            // never overwrite each other.
            string path = Path.Combine(Folder(extract.School), file_name);

            // XmlTextWriter given a path creates or overwrites the file. The using closes it even
            // when write throws, which can leave a partly written file.
            using (XmlTextWriter xwriter = new XmlTextWriter(path, Encoding.UTF8))
            {
                xwriter.Formatting = Formatting.Indented;
                xwriter.WriteStartDocument();
                extractor.BasicInfo(xwriter, controller, extract, schedule, type);
                xwriter.WriteEndElement();
                write(xwriter);
                // WriteEndDocument closes every element still open, including the root element the
                // header opened, so write does not need to close it.
                xwriter.WriteEndDocument();
            }

            // The path is returned so Failure can upload the exceptions file it has just written.
            return path;
        }

        /// <summary>
        /// Logs the failure, reports it to the platform, stamps LastFailure and writes
        /// &lt;type&gt;_exceptions.xml, which is exported when an exporter is given.
        /// </summary>
        void Failure(IExtractorGateway extractor, Extract extract, SchoolSchedule schedule, IExporterGateway exporter, ExtractType type, SchoolLogsExport log, Exception exception)
        {
            School school = extract.School;

            // This overwrites any earlier failure, so only the latest one reaches PostNewExtract.
            // Any non-null value marks the run as failed.
            failure = exception;
            // The timestamp goes on the section's own log entry, so each section keeps its own
            // last-failure time.
            log.LastFailure = DateTime.Now;
            controller.Logs().LogError(school, exception.Message);
            controller.WriteException(school, type, exception);

            try
            {
                // For example, type Attendance_Reg gives attendance_reg_exceptions.xml. The file
                // carries the normal header built for ExtractType.Exception.
                string path = WriteFile(extractor, extract, schedule, ExtractType.Exception, type.ToString().ToLower() + "_exceptions.xml", xwriter =>
                {
                    xwriter.WriteStartElement("Exception");
                    xwriter.WriteElementString("Extract", type.ToString());
                    xwriter.WriteElementString("Message", exception.Message);
                    // Detail holds the full exception text, including any inner exceptions and the
                    // stack trace, while Message holds only the top-level message.
                    xwriter.WriteElementString("Detail", exception.ToString());
                    xwriter.WriteEndElement();
                });

                if (exporter != null)
                {
                    // The throw number sent is the integer value of ExtractType.Exception,
                    // whichever section failed.
                    controller.Logs().LogInfo(school, exporter.ExportXmlDocument(school, path, (int)ExtractType.Exception));
                }
            }
            catch (Exception write_exception)
            {
                // A failure while writing or uploading the exceptions file is only logged. Failure
                // does not throw from this part, so the run carries on.
                controller.Logs().LogError(school, write_exception.Message);
            }
        }

        /// <summary>
        /// Specific uses the schedule's dates; Last counts back from now, from the start of the
        /// school's current academic year when that is the choice and the year is known.
        /// </summary>
        void Window(string date_type, string last_date, DateTime specific_from, DateTime specific_to, Data.Admin.AcademicYear current_year, out DateTime from, out DateTime to)
        {
            // Specific dates are used exactly as stored in the schedule.
            if (ParseDateType(date_type) == ExtractDateType.Specific)
            {
                from = specific_from;
                to = specific_to;
                return;
            }

            // With LastDate set to CurrentAcademicYear and a known year, the window starts at that
            // year's StartDate. With no known year it goes to CalculateLastDate, whose default
            // branch uses 1 September.
            if (ParseDateLast(last_date) == ExtractDateLast.CurrentAcademicYear && current_year != null)
            {
                from = current_year.StartDate;
            }
            else
            {
                // For example, Weeks2 gives the current time minus 14 days.
                from = CalculateLastDate(last_date);
            }
            // to reads the clock separately from CalculateLastDate, so it can be a moment later
            // than that method's now.
            to = DateTime.Now;
        }

        /// <summary>
        /// Extracts\&lt;school guid&gt;\ under the installation path, created on first use.
        /// </summary>
        string Folder(School school)
        {
            // For example, the installation path plus Extracts plus the guid string gives one
            // folder per school.
            string folder = Path.Combine(controller.InstallationPath(), "Extracts", school.Guid.ToString());
            // CreateDirectory does nothing when the folder already exists, so repeated calls just
            // return the path.
            Directory.CreateDirectory(folder);
            return folder;
        }

        void Serialize<T>(School school, string file_name, T data) where T : new()
        {
            // FileMode.Create truncates an existing file, so each run replaces the earlier list
            // completely.
            using (FileStream stream = new FileStream(Path.Combine(Folder(school), file_name), FileMode.Create, FileAccess.Write))
            {
                new XmlSerializer<T>().Serialize(stream, data);
            }
        }

        /// <summary>
        /// Later entries replace earlier ones with the same id.
        /// </summary>
        void Merge<T>(Dictionary<string, T> into, Dictionary<string, T> from)
        {
            foreach (KeyValuePair<string, T> pair in from)
            {
                // For example, merging {a:1} with {a:2, b:3} gives {a:2, b:3}.
                into[pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Membership rows keyed by group id, as V2 and V3 look them up.
        /// </summary>
        Dictionary<string, List<T>> ByGroup<T>(List<T> members) where T : Data.Member
        {
            // For example, rows (g1,u1), (g2,u2), (g1,u3) give g1 mapped to [u1,u3] and g2 mapped
            // to [u2], each list in input order. ToDictionary throws on a null key, so a member
            // without a GroupId stops the basic section.
            return members.GroupBy(member => member.GroupId).ToDictionary(group => group.Key, group => group.ToList());
        }
    }
}
