/*
 * Checks that the PASS controller reads the sample school from the SQL Server process started by
 * the StandIns fixture: students, staff, groups and memberships, parents, rooms, subjects and
 * timetable data. The other tests cover error paths on the same shared controller. A failed query
 * must leave the school's client usable for the next extract, and a wrong password must make
 * ConnectionTest return false and expose the login error through ConnectionError. Copy gives a
 * school a new guid, so changing its settings does not touch the client built for the original.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Settings;
using PASSExtractorLibrary;
using Xunit;

namespace Tests
{
    [Collection("StandIns")]
    public class PassTests
    {
        [Fact]
        public void ControllerReadsTheSampleSchoolOverSqlServer()
        {
            Controller controller = Controller.Instance;
            School school = controller.Settings().Schools().Read(StandIns.Frog3School);

            // ExtractActive returns a dictionary keyed by MIS id, so a student is looked up by its
            // id string.
            Student alice = controller.Users().Students().ExtractActive(school)["1001"];
            Assert.Equal("Adams", alice.LegalSurname);
            Assert.Equal(new DateTime(2015, 3, 14), alice.DateOfBirth);
            Assert.Equal(Gender.Female, alice.Gender);
            Assert.Equal(new[] { "1001", "1002", "1003", "1004", "1005", "1006" }, controller.Users().Students().ExtractActive(school).Keys.OrderBy(id => id));
            Assert.Equal(new[] { "501", "502", "503" }, controller.Users().Staff().ExtractTeaching(school).Keys.OrderBy(id => id));
            Assert.Equal(new[] { "601", "602" }, controller.Users().Staff().ExtractNonTeaching(school).Keys.OrderBy(id => id));

            Assert.Equal("7Ma1", controller.Groups().Teaching().Extract(school)["301"].Code);
            // Memberships are flat GroupId and UserId records, so filtering by group id gives that
            // group's members.
            Assert.Equal(new[] { "1001", "1002", "1003" }, controller.Groups().Members().Teaching().Extract(school).Where(m => m.GroupId == "301").Select(m => m.UserId).OrderBy(id => id));
            Assert.Equal(new[] { "1004", "1005", "1006" }, controller.Groups().Members().Registration().Extract(school).Where(m => m.GroupId == "81").Select(m => m.UserId).OrderBy(id => id));
            // Last year's details row of 1004 (Year 7) makes no membership or parent link of its own.
            Assert.Equal(new[] { "1001", "1002", "1003" }, controller.Groups().Members().Year().Extract(school).Where(m => m.GroupId == "7").Select(m => m.UserId).OrderBy(id => id));
            // Single requires exactly one relationship with child 1004, so the older details row
            // must not add a second link.
            Assert.Single(controller.Users().Parents().Relationships().Extract(school), parent => parent.ChildId == "1004");

            Assert.Equal("LAB1", controller.Rooms().Extract(school)["3"].Code);
            Assert.Equal(new[] { "EN", "MA", "SC" }, controller.Subjects().ExtractActive(school).Values.Select(s => s.Code).OrderBy(c => c));

            Assert.Equal(5, controller.Timetables().Days().Extract(school).Count);
            Assert.Equal(10, controller.Timetables().Periods().Extract(school).Count);
            Assert.Equal(12, controller.Timetables().Lessons().Extract(school).Count);
            // The first half term starts on Wednesday 2 September 2026: its first lesson is period 1 of day 3.
            var first = controller.Timetables().Instances().Extract(school).First();
            Assert.Equal("TT1#3#1", first.PeriodId);
            Assert.Equal(new DateTime(2026, 9, 2, 9, 0, 0), first.Start);
            Assert.Equal(new DateTime(2026, 9, 2, 10, 0, 0), first.End);
        }

        [Fact]
        public void AFailedQueryLeavesTheSchoolsClientReadyForTheNextOne()
        {
            School school = Controller.Instance.Settings().Schools().Read(StandIns.Frog3School);

            // Both failures raise SqlException from a client built for the same school, and the
            // rooms read afterwards must still succeed for that school.
            Assert.Throws<SqlException>(() => ClientFactory.Instance().Build(school).RunSQL("SELECT * FROM GHS_NO_SUCH_TABLE"));
            Assert.Throws<SqlException>(() => ClientFactory.Instance().Build(school).RunView("_NO_SUCH_VIEW"));

            Assert.Equal("LAB1", Controller.Instance.Rooms().Extract(school)["3"].Code);
        }

        [Fact]
        public void ConnectionTestFailsWithTheLoginErrorWhenThePasswordIsWrong()
        {
            Controller controller = Controller.Instance;
            School school = Copy(controller.Settings().Schools().Read(StandIns.Frog3School));
            // Only the copy gets the wrong password, so the shared school and its client keep
            // working for the other tests.
            school.CustomSettings["password"] = "wrong";

            Assert.False(controller.ConnectionTest(school));

            SqlException error = Assert.IsType<SqlException>(controller.ConnectionError);
            // 18456 is the SQL Server login-failed error number, and U is the user the fixture
            // starts the server with.
            Assert.Equal(18456, error.Number);
            Assert.Contains("Login failed for user 'U'", error.Message);
        }

        /// <summary>
        /// The school as another school with its own guid, so the PASS client built for it is its own.
        /// </summary>
        internal static School Copy(School school)
        {
            // An XML round trip through XmlSerializer gives a copy of School's serializable
            // members, and a fresh guid is then set on Info.
            XmlSerializer serializer = new XmlSerializer(typeof(School));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, school);
            School copy = (School)serializer.Deserialize(new StringReader(writer.ToString()));
            copy.Info.Guid = Guid.NewGuid();
            return copy;
        }
    }
}
