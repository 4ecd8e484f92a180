using System.IO;
using FrogExtractorLibrary.Settings;
using PASSExtractorLibrary;
using Xunit;

namespace Tests
{
    [Collection("StandIns")]
    public class ExtractorTests
    {
        readonly StandIns standIns;

        public ExtractorTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        [Fact]
        public void RunExtractSendsTheSchoolsStudentsStaffAndGroupsToThePlatform()
        {
            School school = Controller.Instance.Settings().Schools().Read(StandIns.Frog3School);

            Controller.Instance.RunExtract(school, school.Schedules.GetByKey("daily"));

            string received = File.ReadAllText(standIns.Received(StandIns.Frog3School, "throw.xml"));
            Assert.Contains("Alice", received);
            Assert.Contains("Adams", received);
            Assert.Contains("Smith", received);
            Assert.Contains("7Ma1", received);
        }
    }
}
