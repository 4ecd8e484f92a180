using System.IO;
using FrogExtractorLibrary.CommandLine;
using Xunit;

namespace Tests
{
    [Collection("StandIns")]
    public class ToolTests
    {
        readonly StandIns standIns;

        public ToolTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        [Fact]
        public void ExportSendsTheKeptThrowFileToThePlatformAndCleansUpTheExtractFolder()
        {
            string folder = Path.Combine(standIns.InstallPath, "Extracts", StandIns.IAmLearningSchool.ToString());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "throw.xml"), "<Throw>kept from an earlier -K run</Throw>");

            // extract.exe -L PASSExtractorLibrary.dll -S <guid> -I -E; the test runs in the folder holding the library
            new Tool(Arguments.Parse(new string[] { "-L", "PASSExtractorLibrary.dll", "-S", StandIns.IAmLearningSchool.ToString(), "-I", "-E" })).Run();

            Assert.Contains("kept from an earlier -K run", File.ReadAllText(standIns.Received(StandIns.IAmLearningSchool, "throw.xml")));
            Assert.False(Directory.Exists(folder));
        }
    }
}
