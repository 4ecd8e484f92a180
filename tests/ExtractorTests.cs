/*
 * Runs a full daily extract for each of the three sample schools through the PASS controller. It
 * then reads the throw.xml file that the platform process recorded for each school, and checks
 * that students, staff and teaching groups from the SQL sample data appear in that school's output
 * format. The StandIns collection fixture supplies the running servers and the Received path.
 */
using System.IO;
using FrogExtractorLibrary.Settings;
using PASSExtractorLibrary;
using Xunit;

namespace Tests
{
    [Collection("StandIns")]
    public class ExtractorTests
    {
        /// <summary>
        /// Kept from the shared fixture so the test can turn a school guid into the path of the
        /// file the platform wrote for it.
        /// </summary>
        readonly StandIns standIns;

        public ExtractorTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        [Fact]
        public void RunExtractSendsTheSchoolsStudentsStaffAndGroupsToThePlatformInEachVersionsFormat()
        {
            foreach (System.Guid guid in new[] { StandIns.Frog3School, StandIns.IAmLearningSchool, StandIns.FrogOSSchool })
            {
                School school = Controller.Instance.Settings().Schools().Read(guid);
                // All three extracts run before any assertion, so an exception from a later
                // school's run stops the test before any file is checked.
                Controller.Instance.RunExtract(school, school.Schedules.GetByKey("daily"));
            }

            // V1 (Frog3, http)
            string received = File.ReadAllText(standIns.Received(StandIns.Frog3School, "throw.xml"));
            Assert.Contains("<Forename>Alice</Forename>", received);
            Assert.Contains("Adams", received);
            Assert.Contains("Smith", received);
            Assert.Contains("7Ma1", received);
            // V3 (IAmLearning, http) and V2 (FrogOS, https): V2 writes each student's username after the MIS id
            string v3 = File.ReadAllText(standIns.Received(StandIns.IAmLearningSchool, "throw.xml"));
            // The \s* between elements lets the match ignore indentation and line breaks in the
            // serialized XML while still fixing the order of the elements.
            Assert.Matches("<Student ID=\"s123/4567/1001\" Status=\"Active\">\\s*<MISId>1001</MISId>\\s*<ForenameLegal>Alice</ForenameLegal>", v3);
            // Helen Adams' daytime number is her work number; PASS has no work mobile. PASS has no other groups.
            Assert.Matches("<TelHome>01632 960101</TelHome>\\s*<TelWork>01632 960001</TelWork>\\s*<MobileHome>07700 900001</MobileHome>\\s*<MobileWork />", v3);
            Assert.Contains("<OtherGroups />", v3);
            Assert.Matches("<Student ID=\"s123/4567/1001\" Status=\"Active\">\\s*<MISId>1001</MISId>\\s*<Username />\\s*<ForenameLegal>Alice</ForenameLegal>",
                File.ReadAllText(standIns.Received(StandIns.FrogOSSchool, "throw.xml")));
        }
    }
}
