using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Assessment;
using FrogExtractorLibrary.Data.Attendance;
using FrogExtractorLibrary.Data.Behaviours;
using FrogExtractorLibrary.Data.Documents;
using FrogExtractorLibrary.Data.Gradesets;
using FrogExtractorLibrary.Data.Groups;
using FrogExtractorLibrary.Data.Groups.Members;
using FrogExtractorLibrary.Data.Timetables;
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Data.Users.Relationships;
using FrogExtractorLibrary.Settings;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Diagnostics
{
    /// <summary>
    /// Basic set of component tests, defined by TestsBasic.xml
    /// </summary>
    public class TestsBasic : TestComponents
    {
        /// <summary>
        /// Create the basic set of component tests for a school
        /// </summary>
        /// <param name="school">School object with basic properties populated</param>
        /// <param name="controller">Controller running the tests</param>
        public TestsBasic(School school, Controller controller) : base(school)
        {
            // The controller is stored before Initialize runs, so it is already assigned during
            // initialisation.
            this.controller = controller;
            // The test definitions come from TestsBasic.xml. Every key read by the properties
            // below must be present in that file, or the dictionary lookups will not find them.
            Initialize("TestsBasic.xml");
        }

        #region Extension methods

        #region Data fields

        /// <summary>
        /// Currently active students
        /// </summary>
        /// <value>
        /// Collection of students with active status
        /// </value>
        public Dictionary<string, Student> StudentsActive
        {
            // Each data property is a typed view over a shared DataFields entry. If a different
            // type is stored under this key, the cast throws InvalidCastException on read.
            get { return (Dictionary<string, Student>)DataFields["StudentsActive"]; }
            // Assigning replaces the whole entry under this key. Other holders of the old
            // dictionary keep their reference to it.
            set { DataFields["StudentsActive"] = value; }
        }

        /// <summary>
        /// Students who have not yet started (pre status)
        /// </summary>
        /// <value>
        /// Collection of pre status students
        /// </value>
        public Dictionary<string, Student> StudentsPre
        {
            // The key string matches the property name here. Renaming the property does not change
            // the key that is read.
            get { return (Dictionary<string, Student>)DataFields["StudentsPre"]; }
            set { DataFields["StudentsPre"] = value; }
        }

        /// <summary>
        /// Students who have left the school (leaver status)
        /// </summary>
        /// <value>
        /// Collection of leaver status students
        /// </value>
        public Dictionary<string, Student> StudentsLeavers
        {
            // The cast is to Dictionary<string, Student>, so a list or other collection stored
            // here fails on read.
            get { return (Dictionary<string, Student>)DataFields["StudentsLeavers"]; }
            set { DataFields["StudentsLeavers"] = value; }
        }

        /// <summary>
        /// Dual registered students
        /// </summary>
        /// <value>
        /// Collection of dual registered students
        /// </value>
        public Dictionary<string, Student> StudentsDualReg
        {
            // The key is "StudentsDualReg", while the matching component test uses
            // "testExtractStudentsDual". The two names differ and are looked up separately.
            get { return (Dictionary<string, Student>)DataFields["StudentsDualReg"]; }
            set { DataFields["StudentsDualReg"] = value; }
        }

        /// <summary>
        /// Guest students attending the school
        /// </summary>
        /// <value>
        /// Collection of guest students
        /// </value>
        public Dictionary<string, Student> StudentsGuest
        {
            // Guest students share the Student type with the other student sets. Only the key
            // separates them.
            get { return (Dictionary<string, Student>)DataFields["StudentsGuest"]; }
            set { DataFields["StudentsGuest"] = value; }
        }

        /// <summary>
        /// Teaching staff
        /// </summary>
        /// <value>
        /// Collection of teaching staff
        /// </value>
        public Dictionary<string, Staff> StaffTeaching
        {
            // Staff sets use the Staff type. A Student dictionary stored here fails the cast.
            get { return (Dictionary<string, Staff>)DataFields["StaffTeaching"]; }
            set { DataFields["StaffTeaching"] = value; }
        }

        /// <summary>
        /// Non-teaching staff
        /// </summary>
        /// <value>
        /// Collection of non-teaching staff
        /// </value>
        public Dictionary<string, Staff> StaffNonTeaching
        {
            get { return (Dictionary<string, Staff>)DataFields["StaffNonTeaching"]; }
            set { DataFields["StaffNonTeaching"] = value; }
        }

        /// <summary>
        /// Supply staff
        /// </summary>
        /// <value>
        /// Collection of supply staff
        /// </value>
        public Dictionary<string, Staff> StaffSupplyTeachers
        {
            get { return (Dictionary<string, Staff>)DataFields["StaffSupplyTeachers"]; }
            set { DataFields["StaffSupplyTeachers"] = value; }
        }

        /// <summary>
        /// Parents
        /// </summary>
        /// <value>
        /// Collection of parents
        /// </value>
        /// <remarks>Parents are, as far as the platform is concerned, members of the wider school and so will be included in the general Users set.  To make it easier to identify and work with parents here it is extracted into its own associative array</remarks>
        public Dictionary<string, Parent> Parents
        {
            // The key is "ParentsAll", not "Parents". Code reading DataFields directly must use
            // that string.
            get { return (Dictionary<string, Parent>)DataFields["ParentsAll"]; }
            set { DataFields["ParentsAll"] = value; }
        }

        /// <summary>
        /// House groups
        /// </summary>
        /// <value>
        /// Collection of House groups
        /// </value>
        public Dictionary<string, Data.Groups.House> GroupsHouse
        {
            // The fully qualified Data.Groups.House distinguishes this type from
            // Data.Groups.Members.House, which is used by the members lists.
            get { return (Dictionary<string, Data.Groups.House>)DataFields["GroupsHouse"]; }
            set { DataFields["GroupsHouse"] = value; }
        }

        /// <summary>
        /// Groups of other type
        /// </summary>
        /// <value>
        /// Collection of other type groups
        /// </value>
        public Dictionary<string, Data.Groups.Other> GroupsOther
        {
            get { return (Dictionary<string, Data.Groups.Other>)DataFields["GroupsOther"]; }
            set { DataFields["GroupsOther"] = value; }
        }

        /// <summary>
        /// Registration groups
        /// </summary>
        /// <value>
        /// Collection of registration groups
        /// </value>
        public Dictionary<string, Data.Groups.Registration> GroupsRegistration
        {
            // Data.Groups.Registration is the group type. Attendance registrations below use
            // Data.Attendance.Registration under a different key.
            get { return (Dictionary<string, Data.Groups.Registration>)DataFields["GroupsRegistration"]; }
            set { DataFields["GroupsRegistration"] = value; }
        }

        /// <summary>
        /// Teaching groups
        /// </summary>
        /// <value>
        /// Collection of teaching groups
        /// </value>
        public Dictionary<string, Data.Groups.Teaching> GroupsTeaching
        {
            get { return (Dictionary<string, Data.Groups.Teaching>)DataFields["GroupsTeaching"]; }
            set { DataFields["GroupsTeaching"] = value; }
        }

        /// <summary>
        /// Year groups
        /// </summary>
        /// <value>
        /// Collection of year groups
        /// </value>
        public Dictionary<string, Data.Groups.Year> GroupsYear
        {
            get { return (Dictionary<string, Data.Groups.Year>)DataFields["GroupsYear"]; }
            set { DataFields["GroupsYear"] = value; }
        }

        /// <summary>
        /// Aspects
        /// </summary>
        /// <value>
        /// Collection of aspects
        /// </value>
        public Dictionary<string, Aspect> AssessmentAspects
        {
            get { return (Dictionary<string, Aspect>)DataFields["AssessmentAspects"]; }
            set { DataFields["AssessmentAspects"] = value; }
        }

        /// <summary>
        /// Results (latest)
        /// </summary>
        /// <value>
        /// Collection of results
        /// </value>
        public List<Result> AssessmentResultsLatest
        {
            // This is a list rather than a dictionary, so duplicate results are kept and there is
            // no lookup by key.
            get { return (List<Result>)DataFields["AssessmentResultsLatest"]; }
            set { DataFields["AssessmentResultsLatest"] = value; }
        }

        /// <summary>
        /// Results (dates)
        /// </summary>
        /// <value>
        /// Collection of results within a date range
        /// </value>
        public List<Result> AssessmentResultsBydates
        {
            // The property is spelt "Bydates", but the key is "AssessmentResultsByDates" with a
            // capital D. Keys are matched exactly.
            get { return (List<Result>)DataFields["AssessmentResultsByDates"]; }
            set { DataFields["AssessmentResultsByDates"] = value; }
        }

        /// <summary>
        /// Resultsets
        /// </summary>
        /// <value>
        /// Collection of resultsets
        /// </value>
        public Dictionary<string, Resultset> AssessmentResultsets
        {
            get { return (Dictionary<string, Resultset>)DataFields["AssessmentResultsets"]; }
            set { DataFields["AssessmentResultsets"] = value; }
        }

        /// <summary>
        /// Assessment groups
        /// </summary>
        /// <value>
        /// Collection of assessment groups
        /// </value>
        public Dictionary<string, Data.Assessment.Group> AssessmentGroups
        {
            get { return (Dictionary<string, Data.Assessment.Group>)DataFields["AssessmentGroups"]; }
            set { DataFields["AssessmentGroups"] = value; }
        }

        /// <summary>
        /// Gradesets
        /// </summary>
        /// <value>
        /// Collection of gradesets
        /// </value>
        public Dictionary<string, Gradeset> GradesetGradesets
        {
            get { return (Dictionary<string, Gradeset>)DataFields["GradesetGradesets"]; }
            set { DataFields["GradesetGradesets"] = value; }
        }

        /// <summary>
        /// Grades
        /// </summary>
        /// <value>
        /// Collection of grades
        /// </value>
        public List<Grade> GradesetGrades
        {
            // Grades are held as a list, while gradesets and history are held as dictionaries
            // keyed by string.
            get { return (List<Grade>)DataFields["GradesetGrades"]; }
            set { DataFields["GradesetGrades"] = value; }
        }

        /// <summary>
        /// Grade history
        /// </summary>
        /// <value>
        /// Collection of grade histories
        /// </value>
        public Dictionary<string, History> GradesetHistory
        {
            get { return (Dictionary<string, History>)DataFields["GradesetHistory"]; }
            set { DataFields["GradesetHistory"] = value; }
        }

        /// <summary>
        /// Registration attendance reference
        /// </summary>
        /// <value>
        /// Collection of registration attendance codes used by the school
        /// </value>
        public Dictionary<string, Code> RegistrationAttendanceCodes
        {
            get { return (Dictionary<string, Code>)DataFields["RegistrationAttendanceCodes"]; }
            set { DataFields["RegistrationAttendanceCodes"] = value; }
        }

        /// <summary>
        /// Lesson attendance reference
        /// </summary>
        /// <value>
        /// Collection of lesson attendance codes used by the school
        /// </value>
        public Dictionary<string, Code> LessonAttendanceCodes
        {
            get { return (Dictionary<string, Code>)DataFields["LessonAttendanceCodes"]; }
            set { DataFields["LessonAttendanceCodes"] = value; }
        }

        /// <summary>
        /// Lessons (by latest week)
        /// </summary>
        /// <value>
        /// Collection of lesson attendance in the latest week
        /// </value>
        public List<FrogExtractorLibrary.Data.Attendance.Lesson> AttendanceLessonsLatest
        {
            // The attendance Lesson is fully qualified to keep it apart from
            // Data.Timetables.Lesson, which is used by TimetableLessons.
            get { return (List<FrogExtractorLibrary.Data.Attendance.Lesson>)DataFields["AttendanceLessonsLatest"]; }
            set { DataFields["AttendanceLessonsLatest"] = value; }
        }

        /// <summary>
        /// Lessons (by dates)
        /// </summary>
        /// <value>
        /// Collection of lesson attendance from a date range
        /// </value>
        public List<FrogExtractorLibrary.Data.Attendance.Lesson> AttendanceLessonsBydates
        {
            // The key uses "ByDates", although the property name uses "Bydates".
            get { return (List<FrogExtractorLibrary.Data.Attendance.Lesson>)DataFields["AttendanceLessonsByDates"]; }
            set { DataFields["AttendanceLessonsByDates"] = value; }
        }

        /// <summary>
        /// Registration (by latest week)
        /// </summary>
        /// <value>
        /// Collection of registration attendance marks from the latest week
        /// </value>
        public List<FrogExtractorLibrary.Data.Attendance.Registration> AttendanceRegistrationsLatest
        {
            // The key is "AttendanceRegistrationsLatest". The by-dates set is stored under its own
            // key, and the two never share a list.
            get { return (List<FrogExtractorLibrary.Data.Attendance.Registration>)DataFields["AttendanceRegistrationsLatest"]; }
            set { DataFields["AttendanceRegistrationsLatest"] = value; }
        }

        /// <summary>
        /// Registration (by dates)
        /// </summary>
        /// <value>
        /// Collection of registration attendance marks from a date range
        /// </value>
        public List<FrogExtractorLibrary.Data.Attendance.Registration> AttendanceRegistrationsBydates
        {
            get { return (List<FrogExtractorLibrary.Data.Attendance.Registration>)DataFields["AttendanceRegistrationsByDates"]; }
            set { DataFields["AttendanceRegistrationsByDates"] = value; }
        }

        /// <summary>
        /// Attendance summaries
        /// </summary>
        /// <value>
        /// Collection of attendance summaries
        /// </value>
        public List<Summary> AttendanceSummaries
        {
            get { return (List<Summary>)DataFields["AttendanceSummaries"]; }
            set { DataFields["AttendanceSummaries"] = value; }
        }

        /// <summary>
        /// Timetable days
        /// </summary>
        /// <value>
        /// Collection of timetable days
        /// </value>
        public List<Data.Timetables.Day> TimetableDays
        {
            // Timetable days, instances and lessons are lists. Periods are a dictionary keyed by
            // string.
            get { return (List<Data.Timetables.Day>)DataFields["TimetableDays"]; }
            set { DataFields["TimetableDays"] = value; }
        }

        /// <summary>
        /// Timetable instances
        /// </summary>
        /// <value>
        /// Collection of timetable instances
        /// </value>
        public List<Data.Timetables.Instance> TimetableInstances
        {
            get { return (List<Data.Timetables.Instance>)DataFields["TimetableInstances"]; }
            set { DataFields["TimetableInstances"] = value; }
        }

        /// <summary>
        /// Timetable lessons
        /// </summary>
        /// <value>
        /// Collection of timetable lessons
        /// </value>
        public List<Data.Timetables.Lesson> TimetableLessons
        {
            get { return (List<Data.Timetables.Lesson>)DataFields["TimetableLessons"]; }
            set { DataFields["TimetableLessons"] = value; }
        }

        /// <summary>
        /// Timetable periods
        /// </summary>
        /// <value>
        /// Collection of timetable periods
        /// </value>
        public Dictionary<string, Data.Timetables.Period> TimetablePeriods
        {
            get { return (Dictionary<string, Data.Timetables.Period>)DataFields["TimetablePeriods"]; }
            set { DataFields["TimetablePeriods"] = value; }
        }

        /// <summary>
        /// Negative behaviour points (latest week)
        /// </summary>
        /// <value>
        /// Collection of negative behaviour points from the latest week
        /// </value>
        public List<Negative> BehaviourNegativeLatest
        {
            get { return (List<Negative>)DataFields["BehaviourNegativeLatest"]; }
            set { DataFields["BehaviourNegativeLatest"] = value; }
        }

        /// <summary>
        /// Negative behaviour points (by dates)
        /// </summary>
        /// <value>
        /// Collection of negative behaviour points from a date range
        /// </value>
        public List<Negative> BehaviourNegativeBydates
        {
            // The key uses "ByDates", although the property name uses "Bydates".
            get { return (List<Negative>)DataFields["BehaviourNegativeByDates"]; }
            set { DataFields["BehaviourNegativeByDates"] = value; }
        }

        /// <summary>
        /// Positive behaviour points (latest week)
        /// </summary>
        /// <value>
        /// Collection of positive behaviour points from the latest week
        /// </value>
        public List<Positive> BehaviourPositiveLatest
        {
            get { return (List<Positive>)DataFields["BehaviourPositiveLatest"]; }
            set { DataFields["BehaviourPositiveLatest"] = value; }
        }

        /// <summary>
        /// Positive behaviour points (by dates)
        /// </summary>
        /// <value>
        /// Collection of positive behaviour points from a date range
        /// </value>
        public List<Positive> BehaviourPositiveBydates
        {
            // The key uses "ByDates", although the property name uses "Bydates".
            get { return (List<Positive>)DataFields["BehaviourPositiveByDates"]; }
            set { DataFields["BehaviourPositiveByDates"] = value; }
        }

        /// <summary>
        /// Detentions
        /// </summary>
        /// <value>
        /// Collection of detentions
        /// </value>
        public List<Detention> BehaviourDetention
        {
            get { return (List<Detention>)DataFields["BehaviourDetention"]; }
            set { DataFields["BehaviourDetention"] = value; }
        }

        /// <summary>
        /// Active subjects
        /// </summary>
        /// <value>
        /// Collection of active subjects
        /// </value>
        public Dictionary<string, Subject> SubjectsActive
        {
            // Active and full subjects are separate entries. Filling one does not fill the other.
            get { return (Dictionary<string, Subject>)DataFields["SubjectsActive"]; }
            set { DataFields["SubjectsActive"] = value; }
        }

        /// <summary>
        /// All subjects
        /// </summary>
        /// <value>
        /// Collection of all subjects
        /// </value>
        public Dictionary<string, Subject> SubjectsFull
        {
            get { return (Dictionary<string, Subject>)DataFields["SubjectsFull"]; }
            set { DataFields["SubjectsFull"] = value; }
        }

        /// <summary>
        /// Rooms
        /// </summary>
        /// <value>
        /// Collection of rooms
        /// </value>
        public Dictionary<string, Room> Rooms
        {
            get { return (Dictionary<string, Room>)DataFields["Rooms"]; }
            set { DataFields["Rooms"] = value; }
        }

        /// <summary>
        /// Exam timetables
        /// </summary>
        /// <value>
        /// Collection of exam timetables
        /// </value>
        public Dictionary<string, ExamTimetable> ExamTimetables
        {
            get { return (Dictionary<string, ExamTimetable>)DataFields["ExamTimetables"]; }
            set { DataFields["ExamTimetables"] = value; }
        }

        /// <summary>
        /// Parent relationships
        /// </summary>
        /// <value>
        /// Collection of parent relationships
        /// </value>
        public List<Parents> ParentRelationships
        {
            // This holds a list of the relationships Parents type. It is not the Parent dictionary
            // stored under "ParentsAll".
            get { return (List<Parents>)DataFields["ParentRelationships"]; }
            set { DataFields["ParentRelationships"] = value; }
        }

        /// <summary>
        /// House group members
        /// </summary>
        /// <value>
        /// Collection of House group members
        /// </value>
        public List<Data.Groups.Members.House> GroupmembersHouse
        {
            // The key is "GroupsMembersHouse", with "Groups" in the plural. The property name says
            // "Groupmembers".
            get { return (List<Data.Groups.Members.House>)DataFields["GroupsMembersHouse"]; }
            set { DataFields["GroupsMembersHouse"] = value; }
        }

        /// <summary>
        /// Other group members
        /// </summary>
        /// <value>
        /// Collection of other group members
        /// </value>
        public List<Data.Groups.Members.Other> GroupmembersOther
        {
            // The key is "GroupsMembersOther", while the property name says "Groupmembers".
            get { return (List<Data.Groups.Members.Other>)DataFields["GroupsMembersOther"]; }
            set { DataFields["GroupsMembersOther"] = value; }
        }

        /// <summary>
        /// Registration group members
        /// </summary>
        /// <value>
        /// Collection of registration group members
        /// </value>
        public List<Data.Groups.Members.Registration> GroupmembersRegistration
        {
            // The key is "GroupsMembersRegistration", while the property name says "Groupmembers".
            get { return (List<Data.Groups.Members.Registration>)DataFields["GroupsMembersRegistration"]; }
            set { DataFields["GroupsMembersRegistration"] = value; }
        }

        /// <summary>
        /// Teaching group members
        /// </summary>
        /// <value>
        /// Collection of teaching group members
        /// </value>
        public List<Data.Groups.Members.Teaching> GroupmembersTeaching
        {
            // The key is "GroupsMembersTeaching", while the property name says "Groupmembers".
            get { return (List<Data.Groups.Members.Teaching>)DataFields["GroupsMembersTeaching"]; }
            set { DataFields["GroupsMembersTeaching"] = value; }
        }

        /// <summary>
        /// Year group members
        /// </summary>
        /// <value>
        /// Collection of year group members
        /// </value>
        public List<Data.Groups.Members.Year> GroupmembersYear
        {
            // The key is "GroupsMembersYear", while the property name says "Groupmembers".
            get { return (List<Data.Groups.Members.Year>)DataFields["GroupsMembersYear"]; }
            set { DataFields["GroupsMembersYear"] = value; }
        }

        /// <summary>
        /// Staff photos
        /// </summary>
        /// <value>
        /// Collection of staff photos
        /// </value>
        public Dictionary<string, Photo> PhotosStaff
        {
            get { return (Dictionary<string, Photo>)DataFields["PhotosStaff"]; }
            set { DataFields["PhotosStaff"] = value; }
        }

        /// <summary>
        /// Student photos
        /// </summary>
        /// <value>
        /// Collection of student photos
        /// </value>
        public Dictionary<string, Photo> PhotosStudent
        {
            // The key is the plural "PhotosStudents", while the property name is the singular
            // PhotosStudent.
            get { return (Dictionary<string, Photo>)DataFields["PhotosStudents"]; }
            set { DataFields["PhotosStudents"] = value; }
        }

        /// <summary>
        /// Documents
        /// </summary>
        /// <value>
        /// Collection of documents
        /// </value>
        public List<Document> Documents
        {
            get { return (List<Document>)DataFields["Documents"]; }
            set { DataFields["Documents"] = value; }
        }

        /// <summary>
        /// Document categories
        /// </summary>
        /// <value>
        /// Collection of document categories
        /// </value>
        public Dictionary<string, Category> DocumentCategories
        {
            // Categories are kept apart from the documents, under their own key.
            get { return (Dictionary<string, Category>)DataFields["DocumentCategories"]; }
            set { DataFields["DocumentCategories"] = value; }
        }

        #endregion
        #region Component fields

        /// <summary>
        /// Academic year (admin caller) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractAdminAcademicYear {
            // Component keys start with a lower-case "test", unlike the data keys. Each component
            // property is read-only, so the component object comes only from ComponentFields.
            get { return ComponentFields["testExtractAdminAcademicYear"]; }
        }

        /// <summary>
        /// Students (active) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractStudentsActive
        {
            // This component is looked up by name on every read. The same TestComponent instance
            // is returned for as long as the entry is unchanged.
            get { return ComponentFields["testExtractStudentsActive"]; }
        }

        /// <summary>
        /// Students (pre) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractStudentsPre
        {
            get { return ComponentFields["testExtractStudentsPre"]; }
        }

        /// <summary>
        /// Students (leavers) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractStudentsLeavers
        {
            get { return ComponentFields["testExtractStudentsLeavers"]; }
        }

        /// <summary>
        /// Students (dual) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractStudentsDual
        {
            get { return ComponentFields["testExtractStudentsDual"]; }
        }

        /// <summary>
        /// Students (guests) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractStudentsGuest
        {
            get { return ComponentFields["testExtractStudentsGuest"]; }
        }

        /// <summary>
        /// Students (all) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractStudentsAll
        {
            // There is no data field for all students. This component tracks its own step,
            // separate from the five student sets.
            get { return ComponentFields["testExtractStudentsAll"]; }
        }

        /// <summary>
        /// Staff (teaching) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractStaffTeaching
        {
            get { return ComponentFields["testExtractStaffTeaching"]; }
        }

        /// <summary>
        /// Staff (teaching, pre admin) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractPreAdminStaffTeaching
        {
            // There is no data field for the pre-admin staff steps. They share StaffTeaching data
            // with TestExtractStaffTeaching but have their own state.
            get { return ComponentFields["testExtractPreAdminStaffTeaching"]; }
        }

        /// <summary>
        /// Staff (non-teaching) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractStaffNonTeaching
        {
            get { return ComponentFields["testExtractStaffNonTeaching"]; }
        }

        /// <summary>
        /// Staff (non-teaching, pre admin) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractPreAdminStaffNonTeaching
        {
            // This pre-admin component also has no data field of its own.
            get { return ComponentFields["testExtractPreAdminStaffNonTeaching"]; }
        }

        /// <summary>
        /// Staff (supply) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractStaffSupplyTeachers
        {
            get { return ComponentFields["testExtractStaffSupplyTeachers"]; }
        }

        /// <summary>
        /// Staff (all) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractStaffAll
        {
            // As with the students, "all staff" is a component only. No data field is stored for
            // it.
            get { return ComponentFields["testExtractStaffAll"]; }
        }

        /// <summary>
        /// Parents component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractParents
        {
            get { return ComponentFields["testExtractParents"]; }
        }

        /// <summary>
        /// Parent relationships component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractParentsRelationships
        {
            // This component's key is "testExtractParentsRelationships", while the data key is
            // "ParentRelationships".
            get { return ComponentFields["testExtractParentsRelationships"]; }
        }

        /// <summary>
        /// House group component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGroupHouse
        {
            get { return ComponentFields["testExtractGroupHouse"]; }
        }

        /// <summary>
        /// Other group component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGroupOther
        {
            get { return ComponentFields["testExtractGroupOther"]; }
        }

        /// <summary>
        /// Registration group component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGroupRegistration
        {
            get { return ComponentFields["testExtractGroupRegistration"]; }
        }

        /// <summary>
        /// Teaching group component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGroupTeaching
        {
            get { return ComponentFields["testExtractGroupTeaching"]; }
        }

        /// <summary>
        /// Year group component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGroupYear
        {
            get { return ComponentFields["testExtractGroupYear"]; }
        }

        /// <summary>
        /// House group member component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGroupMembersHouse
        {
            // Component keys use "GroupMembers" in the singular, unlike the data keys, which use
            // "GroupsMembers".
            get { return ComponentFields["testExtractGroupMembersHouse"]; }
        }

        /// <summary>
        /// Other group member component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGroupMembersOther
        {
            get { return ComponentFields["testExtractGroupMembersOther"]; }
        }

        /// <summary>
        /// Registration group member component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGroupMembersRegistration
        {
            get { return ComponentFields["testExtractGroupMembersRegistration"]; }
        }

        /// <summary>
        /// Teaching group member component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGroupMembersTeaching
        {
            get { return ComponentFields["testExtractGroupMembersTeaching"]; }
        }

        /// <summary>
        /// Year group member component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGroupMembersYear
        {
            get { return ComponentFields["testExtractGroupMembersYear"]; }
        }

        /// <summary>
        /// Timetable day component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractTtDays
        {
            // "Tt" is used in these component keys. The matching data keys spell out "Timetable".
            get { return ComponentFields["testExtractTtDays"]; }
        }

        /// <summary>
        /// Timetable instance component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractTtInstances
        {
            get { return ComponentFields["testExtractTtInstances"]; }
        }

        /// <summary>
        /// Timetable lesson component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractTtLessons
        {
            get { return ComponentFields["testExtractTtLessons"]; }
        }

        /// <summary>
        /// Timetable period component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractTtPeriods
        {
            get { return ComponentFields["testExtractTtPeriods"]; }
        }

        /// <summary>
        /// Aspect component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractAssessmentAspects
        {
            get { return ComponentFields["testExtractAssessmentAspects"]; }
        }

        /// <summary>
        /// Result (latest) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractAssessmentResultsLatest
        {
            // "Latest" and "ByDates" results are two separate components, each with its own state.
            get { return ComponentFields["testExtractAssessmentResultsLatest"]; }
        }

        /// <summary>
        /// Result (date) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractAssessmentResultsByDates
        {
            get { return ComponentFields["testExtractAssessmentResultsByDates"]; }
        }

        /// <summary>
        /// Resultset component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractAssessmentResultsets
        {
            get { return ComponentFields["testExtractAssessmentResultsets"]; }
        }

        /// <summary>
        /// Assessment group component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractAssessmentGroups
        {
            get { return ComponentFields["testExtractAssessmentGroups"]; }
        }

        /// <summary>
        /// Gradeset component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGradesetGradesets
        {
            get { return ComponentFields["testExtractGradesetGradesets"]; }
        }

        /// <summary>
        /// Grade component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGradesetGrades
        {
            get { return ComponentFields["testExtractGradesetGrades"]; }
        }

        /// <summary>
        /// Grade history component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractGradesetHistory
        {
            get { return ComponentFields["testExtractGradesetHistory"]; }
        }

        /// <summary>
        /// Lesson attendance code component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractLessonAttendanceCodes
        {
            // The lesson and registration code components are listed in the opposite order to
            // their data fields. Only the key strings matter.
            get { return ComponentFields["testExtractLessonAttendanceCodes"]; }
        }

        /// <summary>
        /// Registration attendance code component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractRegistrationAttendanceCodes
        {
            get { return ComponentFields["testExtractRegistrationAttendanceCodes"]; }
        }

        /// <summary>
        /// Lesson (latest) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractAttendanceLessonsLatest
        {
            get { return ComponentFields["testExtractAttendanceLessonsLatest"]; }
        }

        /// <summary>
        /// Lesson (dates) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractAttendanceLessonsByDates
        {
            get { return ComponentFields["testExtractAttendanceLessonsByDates"]; }
        }

        /// <summary>
        /// Registration (latest) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractAttendanceRegistrationsLatest
        {
            get { return ComponentFields["testExtractAttendanceRegistrationsLatest"]; }
        }

        /// <summary>
        /// Registration (dates) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractAttendanceRegistrationsByDates
        {
            get { return ComponentFields["testExtractAttendanceRegistrationsByDates"]; }
        }

        /// <summary>
        /// Attendance summary component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractAttendanceSummaries
        {
            get { return ComponentFields["testExtractAttendanceSummaries"]; }
        }

        /// <summary>
        /// Positive behaviour (latest) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractBehaviourPositiveLatest
        {
            get { return ComponentFields["testExtractBehaviourPositiveLatest"]; }
        }

        /// <summary>
        /// Positive behaviour (date) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractBehaviourPositiveByDates
        {
            get { return ComponentFields["testExtractBehaviourPositiveByDates"]; }
        }

        /// <summary>
        /// Negative behaviour (latest) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractBehaviourNegativeLatest
        {
            get { return ComponentFields["testExtractBehaviourNegativeLatest"]; }
        }

        /// <summary>
        /// Negative behaviour (date) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractBehaviourNegativeByDates
        {
            get { return ComponentFields["testExtractBehaviourNegativeByDates"]; }
        }

        /// <summary>
        /// Detention component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractBehaviourDetention
        {
            get { return ComponentFields["testExtractBehaviourDetention"]; }
        }

        /// <summary>
        /// Room component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractRooms
        {
            get { return ComponentFields["testExtractRooms"]; }
        }

        /// <summary>
        /// Subject (active) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractSubjectsActive
        {
            get { return ComponentFields["testExtractSubjectsActive"]; }
        }

        /// <summary>
        /// Subject (full) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractSubjectsFull
        {
            get { return ComponentFields["testExtractSubjectsFull"]; }
        }

        /// <summary>
        /// Subject (all) component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractSubjectsAll
        {
            // There is no data field for all subjects. This component stands alone.
            get { return ComponentFields["testExtractSubjectsAll"]; }
        }

        /// <summary>
        /// Staff photo component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractPhotosStaff
        {
            get { return ComponentFields["testExtractPhotosStaff"]; }
        }

        /// <summary>
        /// Student photo component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractPhotosStudents
        {
            // This key is the plural "testExtractPhotosStudents", matching the data key
            // "PhotosStudents".
            get { return ComponentFields["testExtractPhotosStudents"]; }
        }

        /// <summary>
        /// Document component test state
        /// </summary>
        /// <value>
        /// Component test
        /// </value>
        public TestComponent TestExtractDocuments
        {
            // There is no component for document categories. DocumentCategories data has no test
            // state of its own here.
            get { return ComponentFields["testExtractDocuments"]; }
        }

        #endregion

        #endregion
    }
}
