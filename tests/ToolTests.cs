/*
 * Runs the command-line Tool with -S for one school plus -I and -E. This sends a throw.xml already
 * kept in the school's Extracts folder to the platform process and then removes that folder. The
 * second test points the school's API server at a port with nothing listening and collects the
 * Error messages logged for that school through the Logs event. It checks that the folder is still
 * removed after the failed send.
 */
using System.Collections.Generic;
using System.IO;
using FrogExtractorLibrary.CommandLine;
using FrogExtractorLibrary.Logs;
using FrogExtractorLibrary.Settings;
using PASSExtractorLibrary;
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
            // The per-school folder under the install path's Extracts folder is named by the
            // school guid, and the Tool sends the file it finds there.
            string folder = Path.Combine(standIns.InstallPath, "Extracts", StandIns.IAmLearningSchool.ToString());
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "throw.xml"), "<Throw>kept from an earlier -K run</Throw>");

            // extract.exe -L PASSExtractorLibrary.dll -S <guid> -I -E; the test runs in the folder holding the library
            new Tool(Arguments.Parse(new string[] { "-L", "PASSExtractorLibrary.dll", "-S", StandIns.IAmLearningSchool.ToString(), "-I", "-E" })).Run();

            Assert.Contains("kept from an earlier -K run", File.ReadAllText(standIns.Received(StandIns.IAmLearningSchool, "throw.xml")));
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void ExportToAnUnreachablePlatformLogsTheErrorForTheSchoolAndStillCleansUp()
        {
            School school = Controller.Instance.Settings().Schools().Read(StandIns.Frog3School);
            string folder = Path.Combine(standIns.InstallPath, "Extracts", school.Guid.ToString());
            Directory.CreateDirectory(folder);
            List<string> errors = new List<string>();
            // Keeps only Error messages logged for this exact school object, compared by reference
            // with the one read from the controller.
            LogsGateway.LogMessageEventHandler onError = (logged, type, message) => { if (logged == school && type == LogType.Error) errors.Add(message); };
            string server = school.FrogServer;
            // Port 1 on the loopback address normally has no listener, so the send is refused and
            // the logged error names ConnectFailure.
            school.FrogServer = "127.0.0.1:1";
            Controller.Instance.Settings().Schools().InitApiServer(school);
            Controller.Instance.Logs().OnLogMessage += onError;
            try
            {
                // A library path with its folder names the same controller.
                new Tool(Arguments.Parse(new string[] { "-L", Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "PASSExtractorLibrary.dll"), "-S", school.Guid.ToString(), "-I", "-E" })).Run();
            }
            finally
            {
                // The handler is removed and the server restored in finally, so a failing run does
                // not leave the shared school pointed at port 1 for later tests.
                Controller.Instance.Logs().OnLogMessage -= onError;
                school.FrogServer = server;
                Controller.Instance.Settings().Schools().InitApiServer(school);
            }

            Assert.Contains(errors, message => message.Contains("ConnectFailure"));
            Assert.False(Directory.Exists(folder));
        }
    }
}
