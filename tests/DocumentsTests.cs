using System.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Documents.exe's argument reading, school read and year-and-student selection, through the PASS
    /// controller and the SQL Server stand-in (the sample school's years 7 and 8 hold students 1001-1003
    /// and 1004-1006).
    /// </summary>
    [Collection("StandIns")]
    public class DocumentsTests
    {
        public DocumentsTests(StandIns standIns)
        {
        }

        [Fact]
        public void YearIdsSelectTheStudentsOfThoseYearsOfTheNamedSchool()
        {
            Documents.Extract extract = new Documents.Extract();
            extract.PopulateFromArgs(new[] { "-GUID", StandIns.FrogOSSchool.ToString(), "-categories", "1;;2;", "-years", "all;7" });
            extract.PopulateSchoolSettings();

            Assert.Equal(StandIns.FrogOSSchool, extract.School.Guid);
            // The last -years entry decides: "all;7" selects by year.
            Assert.False(extract.AllStudents);
            Assert.Equal(new[] { "7" }, extract.YearIds());
            Assert.Equal(new[] { "7" }, extract.GetYears().Select(year => year.Id));
            Assert.Equal(new[] { "1001", "1002", "1003" }, extract.GetStudentsByYears(extract.GetYears()).Select(student => student.Id).OrderBy(id => id));
        }

        [Fact]
        public void WithoutGuidTheDefaultSchoolIsReadAndYearsAllTakesEveryActiveStudent()
        {
            Documents.Extract extract = new Documents.Extract();
            extract.PopulateFromArgs(new[] { "-years", "all" });
            extract.PopulateSchoolSettings();

            // settings.xml names the FrogOS school as DefaultSchool.
            Assert.Equal(StandIns.FrogOSSchool, extract.School.Guid);
            Assert.True(extract.AllStudents);
            Assert.Empty(extract.GetYears());
            // With no year ids, selection by years falls back to every active student.
            Assert.Equal(new[] { "1001", "1002", "1003", "1004", "1005", "1006" }, extract.GetStudentsByYears(extract.GetYears()).Select(student => student.Id).OrderBy(id => id));
            Assert.Equal(6, extract.GetAllStudents().Count);
        }
    }
}
