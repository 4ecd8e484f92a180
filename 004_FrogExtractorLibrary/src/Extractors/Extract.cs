/*
 * Holds the data gathered for one school during an extraction: academic years, students, staff,
 * groups and group members each sit in their own string-keyed dictionary, alongside lists of
 * attendance, assessment and behaviour files. The school is fixed by the constructor, while every
 * other collection is exposed through a settable property so callers can fill or replace it.
 * StudentsFull and StaffFull build fresh combined views by copying five category dictionaries into
 * a new one through MergeDictionaries. A key found in more than one category ends up holding the
 * value from the category merged last.
 */
using FrogExtractorLibrary.Data.Admin;
using FrogExtractorLibrary.Data.Assessment;
using FrogExtractorLibrary.Data.Attendance;
using FrogExtractorLibrary.Data.Behaviours;
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Settings;
using System.Collections.Generic;
using System.IO;

namespace FrogExtractorLibrary.Extractors
{
    public class Extract
    {
        School school;

        /// <summary>
        /// Unlike the other collections this field has no initialiser, so it is null until the
        /// AcademicYears setter assigns it.
        /// </summary>
        Dictionary<string, AcademicYear> academicYears;

        /// <summary>
        /// Each student category starts as an empty dictionary, so StudentsFull works even if a
        /// category was never filled.
        /// </summary>
        Dictionary<string, Student> studentsActive = new Dictionary<string, Student>();
        Dictionary<string, Student> studentsLeavers = new Dictionary<string, Student>();
        Dictionary<string, Student> studentsPre = new Dictionary<string, Student>();
        Dictionary<string, Student> studentsDualreg = new Dictionary<string, Student>();
        Dictionary<string, Student> studentsGuest = new Dictionary<string, Student>();

        /// <summary>
        /// Staff categories, also starting empty, are merged by StaffFull in the same way.
        /// </summary>
        Dictionary<string, Staff> staffTeaching = new Dictionary<string, Staff>();
        Dictionary<string, Staff> staffPreAdminTeaching = new Dictionary<string, Staff>();
        Dictionary<string, Staff> staffNonteaching = new Dictionary<string, Staff>();
        Dictionary<string, Staff> staffPreAdminNonteaching = new Dictionary<string, Staff>();
        Dictionary<string, Staff> staffSupply = new Dictionary<string, Staff>();

        /// <summary>
        /// Group dictionaries are only stored and exposed here; neither StudentsFull nor StaffFull
        /// reads them.
        /// </summary>
        Dictionary<string, Data.Groups.Teaching> groupTeaching = new Dictionary<string, Data.Groups.Teaching>();
        Dictionary<string, Data.Groups.Registration> groupRegistration = new Dictionary<string, Data.Groups.Registration>();
        Dictionary<string, Data.Groups.House> groupHouse = new Dictionary<string, Data.Groups.House>();
        Dictionary<string, Data.Groups.Year> groupYear = new Dictionary<string, Data.Groups.Year>();
        Dictionary<string, Data.Groups.Other> groupOther = new Dictionary<string, Data.Groups.Other>();

        /// <summary>
        /// Members are held as one list per string key, separate from the group dictionaries above;
        /// nothing in this class checks that a key here also exists in the matching group
        /// dictionary.
        /// </summary>
        Dictionary<string, List<Data.Groups.Members.Teaching>> membersTeaching = new Dictionary<string, List<Data.Groups.Members.Teaching>>();
        Dictionary<string, List<Data.Groups.Members.Registration>> membersReg = new Dictionary<string, List<Data.Groups.Members.Registration>>();
        Dictionary<string, List<Data.Groups.Members.Year>> membersYear = new Dictionary<string, List<Data.Groups.Members.Year>>();
        Dictionary<string, List<Data.Groups.Members.House>> membersHouse = new Dictionary<string, List<Data.Groups.Members.House>>();
        Dictionary<string, List<Data.Groups.Members.Other>> membersOther = new Dictionary<string, List<Data.Groups.Members.Other>>();

        public Extract(School school)
        {
            this.school = school;
        }

        /// <summary>
        /// These file lists have no backing field or initialiser, so they stay null until a caller
        /// sets them.
        /// </summary>
        public List<FileInfo> AttendanceRegFiles { set; get; }
        public List<FileInfo> AttendanceLessonFiles { set; get; }
        public List<FileInfo> AssessmentFiles { set; get; }
        public List<FileInfo> BehaviourFiles { set; get; }

        public Dictionary<string, AcademicYear> AcademicYears
        {
            set
            {
                academicYears = value;
            }
            get
            {
                return academicYears;
            }
        }

        /// <summary>
        /// Setters replace the dictionary object itself, so later reads and the merges see the
        /// caller's instance and any changes the caller makes to it afterwards.
        /// </summary>
        public Dictionary<string, Student> StudentsActive { get => studentsActive; set => studentsActive = value; }
        public Dictionary<string, Student> StudentsLeavers { get => studentsLeavers; set => studentsLeavers = value; }
        public Dictionary<string, Student> StudentsPre { get => studentsPre; set => studentsPre = value; }
        public Dictionary<string, Student> StudentsDualReg { get => studentsDualreg; set => studentsDualreg = value; }
        public Dictionary<string, Student> StudentsGuest { get => studentsGuest; set => studentsGuest = value; }
        
        public Dictionary<string, Staff> StaffTeaching { get => staffTeaching; set => staffTeaching = value; }
        public Dictionary<string, Staff> StaffPreAdminTeaching { get => staffPreAdminTeaching; set => staffPreAdminTeaching = value; }
        public Dictionary<string, Staff> StaffNonteaching { get => staffNonteaching; set => staffNonteaching = value; }
        public Dictionary<string, Staff> StaffPreAdminNonteaching { get => staffPreAdminNonteaching; set => staffPreAdminNonteaching = value; }
        public Dictionary<string, Staff> StaffSupply { get => staffSupply; set => staffSupply = value; }


        public Dictionary<string, Data.Groups.Teaching> GroupTeaching { get => groupTeaching; set => groupTeaching = value; }
        public Dictionary<string, Data.Groups.Registration> GroupRegistration { get => groupRegistration; set => groupRegistration = value; }
        public Dictionary<string, Data.Groups.House> GroupHouse { get => groupHouse; set => groupHouse = value; }
        public Dictionary<string, Data.Groups.Year> GroupYear { get => groupYear; set => groupYear = value; }
        public Dictionary<string, Data.Groups.Other> GroupOther { get => groupOther; set => groupOther = value; }

        public Dictionary<string, List<Data.Groups.Members.Teaching>> MembersTeaching { get => membersTeaching; set => membersTeaching = value; }
        public Dictionary<string, List<Data.Groups.Members.Registration>> MembersReg { get => membersReg; set => membersReg = value; }
        public Dictionary<string, List<Data.Groups.Members.Year>> MembersYear { get => membersYear; set => membersYear = value; }
        public Dictionary<string, List<Data.Groups.Members.House>> MembersHouse { get => membersHouse; set => membersHouse = value; }
        public Dictionary<string, List<Data.Groups.Members.Other>> MembersOther { get => membersOther; set => membersOther = value; }

        /// <summary>
        /// Read-only, so the school can only be set through the constructor.
        /// </summary>
        public School School { get => school; }

        /// <summary>
        /// Returns a new dictionary on each call, so adding to or removing from the result leaves
        /// the categories untouched, though the Student objects are shared with them. The merge
        /// order here differs from the property order: active, pre, leavers, dual registration,
        /// then guest.
        /// </summary>
        public Dictionary<string, Student> StudentsFull()
        {
            Dictionary<string, Student> results = new Dictionary<string, Student>();

            results = MergeDictionaries(results, studentsActive);
            results = MergeDictionaries(results, studentsPre);
            // Example: if key "S1" is in both studentsActive and studentsLeavers, the leavers
            // entry replaces the active one at this step, and a guest entry with the same key
            // would replace it again two lines later.
            results = MergeDictionaries(results, studentsLeavers);
            results = MergeDictionaries(results, studentsDualreg);
            results = MergeDictionaries(results, studentsGuest);

            return results;
        }

        /// <summary>
        /// Same scheme as StudentsFull: a new dictionary, five staff categories merged in the order
        /// shown, and supply staff win on any duplicate key because they are merged last.
        /// </summary>
        public Dictionary<string, Staff> StaffFull()
        {
            Dictionary<string, Staff> results = new Dictionary<string, Staff>();

            results = MergeDictionaries(results, staffTeaching);
            results = MergeDictionaries(results, staffPreAdminTeaching);
            results = MergeDictionaries(results, staffNonteaching);
            results = MergeDictionaries(results, staffPreAdminNonteaching);
            results = MergeDictionaries(results, staffSupply);

            return results;
        }

        /// <summary>
        /// Copies every entry of source into target with overwrite, changes target in place and
        /// returns it. Passing a null dictionary as source throws.
        /// </summary>
        Dictionary<string,T> MergeDictionaries<T>(Dictionary<string, T> target, Dictionary<string, T> source)
        {
            // Indexer assignment rather than Add is what lets an existing key be replaced without
            // an ArgumentException.
            foreach(string key in source.Keys)
            {
                target[key] = source[key];
            }

            return target;
        }
    }
}
