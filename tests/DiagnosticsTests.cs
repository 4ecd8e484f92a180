/*
 * Runs the PASS extractor's diagnostics tests against the settings and data of the StandIns
 * collection fixture, which the constructor receives so one test can stop and restart the SQL
 * server. Basic tests are built for a school first, then the advanced tests are built from them
 * and executed. The assertions check results of Pass, NA or Fail, the exceptions kept by failed
 * tests, and the log files RunDiagnostics writes for each school.
 */
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using FrogExtractorLibrary.Diagnostics;
using FrogExtractorLibrary.Settings;
using PASSExtractorLibrary;
using Xunit;

namespace Tests
{
    [Collection("StandIns")]
    public class DiagnosticsTests
    {
        readonly StandIns standIns;

        public DiagnosticsTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        /// <summary>
        /// Basic is built first because the advanced set takes it as input; it comes back through
        /// out so callers can assert on both sets.
        /// </summary>
        static TestsAdvanced RunAdvancedTests(School school, out TestsBasic basic)
        {
            basic = Controller.Instance.Diagnostics().Tests().Basic().Tests(school);
            TestsAdvanced advanced = Controller.Instance.Diagnostics().Tests().Advanced().Tests(school, basic);
            advanced.ExecuteTests();
            return advanced;
        }

        [Fact]
        public void AdvancedTestsPassForTheDataPassHasAndAreNotApplicableWhereItHasNone()
        {
            TestsBasic basic;
            TestsAdvanced advanced = RunAdvancedTests(Controller.Instance.Settings().Schools().Read(StandIns.Frog3School), out basic);

            Assert.Equal(TestResult.Pass, basic.TestExtractStudentsActive.Result);
            // Six active students are expected from the school's data.
            Assert.Equal(6, basic.StudentsActive.Count);
            Assert.Equal(TestResult.Pass, basic.TestExtractGroupMembersTeaching.Result);
            Assert.Equal(TestResult.Pass, basic.TestExtractTtInstances.Result);
            Assert.Equal(TestResult.Pass, advanced.TestCheckTimetableLessonRooms.Result);
            Assert.Equal(TestResult.Pass, advanced.TestCheckParentRelationshipsStudents.Result);

            // These sources have no data, so their tests are NA rather than Pass or Fail.
            Assert.Equal(TestResult.NA, basic.TestExtractStudentsPre.Result);
            Assert.Equal(TestResult.NA, basic.TestExtractBehaviourNegativeLatest.Result);
            Assert.Equal(TestResult.NA, basic.TestExtractAttendanceRegistrationsByDates.Result);
            // A check whose source PASS has no data for does not apply either, though the students it links to load.
            Assert.Equal(TestResult.NA, advanced.TestCheckBehaviourNegativeLatestStudents.Result);
            Assert.Equal(TestResult.NA, advanced.TestCheckGroupRelationshipsOtherStudents.Result);
            // No test in the advanced set may end as Fail.
            Assert.DoesNotContain(advanced, test => test.Result == TestResult.Fail);
        }

        [Fact]
        public void WithTheSqlServerStoppedTheExtractTestsFailWithTheConnectionError()
        {
            Controller controller = Controller.Instance;
            School school = controller.Settings().Schools().Read(StandIns.Frog3School);
            // The server is restarted in the finally block, so a failing assertion cannot leave it
            // down for the next tests in the collection.
            standIns.StopSql();
            try
            {
                Assert.False(controller.ConnectionTest(school));
                // Only the first line of the connection error is kept, as each failed test's
                // message is expected to start with it after the test's name.
                string error = controller.ConnectionError.Message.Split('\n')[0];
                TestsBasic basic;
                TestsAdvanced advanced = RunAdvancedTests(school, out basic);

                // Only extract tests that read a collection and are not NA count; basic's tests
                // are found among them, while the latest negative behaviour test stays NA even
                // without a server.
                TestComponent_Extract[] reading = advanced.OfType<TestComponent_Extract>().Where(test => test.Collection != null && test.Result != TestResult.NA).ToArray();
                Assert.Contains(basic.TestExtractStudentsActive, reading);
                Assert.Contains(basic.TestExtractRooms, reading);
                Assert.All(reading, test =>
                {
                    Assert.Equal(TestResult.Fail, test.Result);
                    Assert.IsType<SqlException>(test.GetException());
                    Assert.StartsWith(test.Name + " Exception: " + error, test.Message);
                });
                Assert.Equal(TestResult.NA, basic.TestExtractBehaviourNegativeLatest.Result);
            }
            finally
            {
                standIns.StartSql();
            }
        }

        [Fact]
        public void ATestThatThrowsFailsWithItsExceptionAndStaysFailed()
        {
            TestComponents tests = new TestComponents(Controller.Instance.Settings().Schools().Read(StandIns.Frog3School));
            TestComponent_Check test = tests.AddNewTestComponent_Check("Throws", () => { throw new InvalidDataException("broken link"); });

            // The thrown exception becomes a Fail result and is kept for GetException rather than
            // escaping ExecuteTest.
            Assert.Equal(TestResult.Fail, test.ExecuteTest().Result);
            Assert.IsType<InvalidDataException>(test.GetException());
            // The cached result is reported again, not left Testing.
            Assert.Equal(TestResult.Fail, test.ExecuteTest().Result);
        }

        [Fact]
        public void RunDiagnosticsRunsTheTestsOfEverySchoolIntoItsLogs()
        {
            Controller.Instance.RunDiagnostics();

            // Each school gets its own basic and advanced logs, named by its GUID, in the
            // Diagnostics folder under the installation path.
            foreach (System.Guid school in new[] { StandIns.Frog3School, StandIns.IAmLearningSchool, StandIns.FrogOSSchool })
            {
                string basic = File.ReadAllText(Path.Combine(standIns.InstallPath, "Diagnostics", school + "_basic_00.log"));
                string advanced = File.ReadAllText(Path.Combine(standIns.InstallPath, "Diagnostics", school + "_advanced_00.log"));
                Assert.Contains("Test Success: StudentsActive StudentsActive Count: 6", basic);
                Assert.Contains("Test Success: Check Parent Relationships Students", advanced);
                Assert.DoesNotContain("Test Failed", basic + advanced);
            }
        }
    }
}
