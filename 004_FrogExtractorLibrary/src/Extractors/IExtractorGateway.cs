using System.Xml;
using System.Collections.Generic;
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Assessment;
using FrogExtractorLibrary.Data.Attendance;
using FrogExtractorLibrary.Data.Groups.Members;
using FrogExtractorLibrary.Data.Gradesets;
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Data.Users.Relationships;
using FrogExtractorLibrary.Data.Timetables;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Extractors
{
    /// <summary>
    /// Interface for all extractor classes
    /// </summary>
    public interface IExtractorGateway
    {
        #region Methods (42) 

        // Public Methods (42) 

        bool ExtractAsMultipleFiles();
        /// <summary>
        /// Write the BasicInfo details
        /// Write is the result of DateTime() and Basic() of controller class
        /// Code[] are the country codes (Three-char) in ISO3166 format
        /// </summary>
        /// <param name="xwriter"></param>
        /// <param name="controller"></param>
        /// <param name="extract"></param>
        /// <param name="schedule"></param>
        /// <param name="extract_type"></param>
        void BasicInfo(XmlTextWriter xwriter, Controller controller, Extract extract, SchoolSchedule schedule, ExtractType extract_type);
        
        /// <summary>
        /// Open an Admin XML element
        /// </summary>
        /// <param name="extract"></param>
        /// <param name="xwriter"></param>
        void OpenAdmin(Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Close the Admin XML element
        /// </summary>
        /// <param name="extract"></param>
        /// <param name="xwriter"></param>
        void CloseAdmin(Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Write the Academic Year data
        /// </summary>
        /// <param name="academic_years"></param>
        /// <param name="extract"></param>
        /// <param name="xwriter"></param>
        void WriteAcademicYears(List<FrogExtractorLibrary.Data.Admin.AcademicYear> academic_years, Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Opens the Users XML element
        /// </summary>
        /// <param name="extract"></param>
        /// <param name="xwriter"></param>
        void OpenUsers(Extract extract, XmlTextWriter xwriter);
        /// <summary>
        /// Closes the Users XML element
        /// </summary>
        /// <param name="extract"></param>
        /// <param name="xwriter"></param>
        void CloseUsers(Extract extract, XmlTextWriter xwriter);
        /// <summary>
        /// Write student details from COLLECTIONS
        /// See Extract for a defined list of Student collections available
        /// </summary>
        /// <param name="extract"></param>
        /// <param name="xwriter"></param>
        void WriteStudents(Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Write staff details from COLLECTIONS
        /// See Extract for a defined list of Staff collections available
        /// </summary>
        /// <param name="extract"></param>
        /// <param name="xwriter"></param>
        void WriteStaff(Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Parents are keyed by string id. relationships links them to pupils.
        /// </summary>
        void WriteParents(Dictionary<string, Parent> parents, List<FrogExtractorLibrary.Data.Users.Relationships.Parents> relationships, Extract extract, XmlTextWriter xwriter);

        void WriteSubjects(List<Subject> subjects, Extract extract, XmlTextWriter xwriter);

        void WriteRooms(List<Room> rooms, Extract extract, XmlTextWriter xwriter);
        void WriteAddresses(List<Address> addresses, Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Group lists come from the extract itself, not from a parameter.
        /// </summary>
        void WriteGroups(Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Each member-list writer takes one group type's membership rows.
        /// </summary>
        void WriteGroupTeachingMembers(List<Teaching> members, Extract extract, XmlTextWriter xwriter);
        void WriteGroupRegistrationMembers(List<FrogExtractorLibrary.Data.Groups.Members.Registration> members, Extract extract, XmlTextWriter xwriter);
        void WriteGroupHouseMembers(List<House> members, Extract extract, XmlTextWriter xwriter);
        void WriteGroupYearMembers(List<Year> members, Extract extract, XmlTextWriter xwriter);
        void WriteGroupOtherMembers(List<Other> members, Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Gradeset writers cover the sets, their history and their grades.
        /// </summary>
        void WriteGradesets(List<Gradeset> gradesets, Extract extract, XmlTextWriter xwriter);
        void WriteGradesetHistory(List<History> histories, Extract extract, XmlTextWriter xwriter);
        void WriteGradesetGrades(List<Grade> grades, Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Timetable writes go between OpenTimetables and CloseTimetables.
        /// </summary>
        void OpenTimetables(Extract extract, XmlTextWriter xwriter);
        void CloseTimetables(Extract extract, XmlTextWriter xwriter);

        void WriteTimetableDays(List<Day> days, Extract extract, XmlTextWriter xwriter);
        void WriteTimetablePeriods(List<Period> periods, Extract extract, XmlTextWriter xwriter);
        void WriteTimetableLessons(List<FrogExtractorLibrary.Data.Timetables.Lesson> lessons, Extract extract, XmlTextWriter xwriter);
        void WriteTimetableInstances(List<Instance> instances, Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Negative and positive behaviour are written separately.
        /// </summary>
        void WriteBehaviourNegative(List<FrogExtractorLibrary.Data.Behaviours.Negative> behaviours, Extract extract, XmlTextWriter xwriter);
        void WriteBehaviourPositive(List<FrogExtractorLibrary.Data.Behaviours.Positive> behaviours, Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Assessment writers cover aspects, results, result sets, mark sheets and groups.
        /// </summary>
        void WriteAssessmentAspects(List<Aspect> aspects, Extract extract, XmlTextWriter xwriter);

        void WriteAssessmentResults(List<Result> results, Extract extract, XmlTextWriter xwriter);

        void WriteAssessmentResultsets(List<Resultset> resultsets, Extract extract, XmlTextWriter xwriter);

        void WriteAssessmentMarkSheets(List<MarkSheet> marksheets, Extract extract, XmlTextWriter xwriter);

        void WriteAssessmentGroups(List<Data.Assessment.Group> groups, Extract extract, XmlTextWriter xwriter);
        /// <summary>
        /// Write attendance codes
        /// </summary>
        /// <param name="codes"></param>
        /// <param name="extract"></param>
        /// <param name="xwriter"></param>
        void WriteAttendanceCodes(List<Code> codes, Extract extract, XmlTextWriter xwriter);
        
        /// <summary>
        /// Write attendance registration marks
        /// </summary>
        /// <param name="reg_marks"></param>
        /// <param name="extract"></param>
        /// <param name="xwriter"></param>
        void WriteAttendanceRegistration(List<FrogExtractorLibrary.Data.Attendance.Registration> reg_marks, Extract extract, XmlTextWriter xwriter);
        
        /// <summary>
        /// Write attendance lesson marks
        /// </summary>
        /// <param name="lesson_marks"></param>
        /// <param name="extract"></param>
        /// <param name="xwriter"></param>
        void WriteAttendanceLesson(List<FrogExtractorLibrary.Data.Attendance.Lesson> lesson_marks, Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Attendance summaries, written separately from the raw marks.
        /// </summary>
        void WriteAttendanceSummaries(List<Summary> summaries, Extract extract, XmlTextWriter xwriter);

        /// <summary>
        /// Writes exam timetable entries.
        /// </summary>
        void WriteExamTimetables(List<ExamTimetable> exam_timetables, Extract extract, XmlTextWriter xwriter);

        #endregion Methods 
    } // Class
}  // namespace
