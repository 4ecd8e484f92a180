/*
 * Exercises the extractor library through the Controller singleton: schedule date choices and
 * dates counted back from now, the command line made for a school's schedule, logging limits read
 * from settings, history ordering, and an extract run with only behaviour switched on. Most tests
 * read the school under the Frog3School key and check files under the installation path.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FrogExtractorLibrary;
using FrogExtractorLibrary.CommandLine;
using FrogExtractorLibrary.Data.Gradesets;
using FrogExtractorLibrary.Extractors;
using FrogExtractorLibrary.Settings;
using Xunit;
using Controller = PASSExtractorLibrary.Controller;

namespace Tests
{
    /// <summary>
    /// Classes in one xUnit collection run one at a time, so these tests never race
    /// DiagnosticsTests, which stops the SQL server.
    /// </summary>
    [Collection("StandIns")]
    public class CoreTests
    {
        [Fact]
        public void ScheduleDateChoicesRoundTripAndTheLastDateCountsBackFromNow()
        {
            ExtractorGateway extractors = Controller.Instance.Extractors();

            // A choice turned into text and parsed back must come back unchanged; lower case
            // parses too, and an empty string gives Last.
            Assert.Equal(ExtractDateType.Specific, extractors.ParseDateType(extractors.ConvertDateType(ExtractDateType.Specific)));
            Assert.Equal(ExtractDateType.Specific, extractors.ParseDateType("specific"));
            Assert.Equal(ExtractDateType.Last, extractors.ParseDateType(string.Empty));
            Assert.Equal(ExtractDateLast.Months3, extractors.ParseDateLast(extractors.ConvertDateLast(ExtractDateLast.Months3)));
            Assert.Equal(ExtractDateLast.Week1, extractors.ParseDateLast("fortnight"));

            // Reading the clock before and after the calls brackets the moment each call used, so
            // a counted-back date is checked as a range, such as 14 days before each bound.
            DateTime before = DateTime.Now;
            DateTime weeks2 = extractors.CalculateLastDate(extractors.ConvertDateLast(ExtractDateLast.Weeks2));
            DateTime months6 = extractors.CalculateLastDate(extractors.ConvertDateLast(ExtractDateLast.Months6));
            DateTime year = extractors.CalculateLastDate(extractors.ConvertDateLast(ExtractDateLast.CurrentAcademicYear));
            DateTime after = DateTime.Now;

            Assert.InRange(weeks2, before.AddDays(-14), after.AddDays(-14));
            Assert.InRange(months6, before.AddMonths(-6), after.AddMonths(-6));
            // The academic year starts on 1 September, within the last year.
            Assert.Equal(new[] { 9, 1 }, new[] { year.Month, year.Day });
            // After must lie within a year of the start, so the start is the latest 1 September
            // not after now: on 15 March 2024 that is 1 September 2023.
            Assert.InRange(after, year, year.AddYears(1));
        }

        [Fact]
        public void CommandLineNamesTheSchoolAndScheduleForExtractor()
        {
            School school = Controller.Instance.Settings().Schools().Read(StandIns.Frog3School);
            SchoolSchedule schedule = school.Schedules.GetByKey("daily");

            string command_line = Controller.Instance.Extractors().GenerateCommandLine(school, schedule);

            // Splitting on single spaces holds only while no generated value contains a space.
            Arguments arguments = Arguments.Parse(("Extractor.exe " + command_line).Split(' '));
            Assert.Equal(school.Guid, Guid.Parse(arguments["S"].Parameter));
            Assert.Same(schedule, school.Schedules.GetByKey(arguments["K"].Parameter));
        }

        [Fact]
        public void SettingsReadAtStartLimitTheDebugLogAndSetTheConsoleLevel()
        {
            Controller controller = Controller.Instance;
            string debug_log = Path.Combine(controller.InstallationPath(), "Logs", Guid.Empty + "_debug_00.log");
            StringWriter console = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(console);
            try
            {
                // This line alone exceeds the million-byte limit; the debug file, named for the
                // empty GUID when no school is given, must still end between 1 and 1000 bytes.
                controller.Logs().LogDebug(null, "debug line" + new string('x', 1000000));
                controller.Logs().LogDebug(null, "debug line past the limit");
                controller.Logs().LogInfo(null, "info line");
            }
            finally
            {
                Console.SetOut(previous);
            }

            // settings.xml: ConsoleLogLevel Info, LogFileBytesLimit 1000000.
            Assert.DoesNotContain("debug line", console.ToString());
            Assert.Contains("info line", console.ToString());
            Assert.InRange(new FileInfo(debug_log).Length, 1, 1000);
        }

        [Fact]
        public void HistoriesSortByTheirDates()
        {
            History december = new History() { From = new DateTime(2019, 12, 20), To = new DateTime(2020, 1, 5) };
            History january = new History() { From = new DateTime(2020, 1, 5), To = new DateTime(2020, 12, 20) };

            // The histories meet on 5 January; From order puts December first, and To order puts
            // January last.
            Assert.True(new HistoryComparer(HistoryComparer.ComparisonType.From).Compare(december, january) < 0);
            Assert.True(new HistoryComparer(HistoryComparer.ComparisonType.To).Compare(january, december) > 0);
        }

        [Fact]
        public void SectionWhosePassGatewaysHaveNoDataGivesAHeaderOnlyFileAndNoFailure()
        {
            Controller controller = Controller.Instance;
            School school = controller.Settings().Schools().Read(StandIns.Frog3School);
            SchoolSchedule schedule = new SchoolSchedule("behaviour only");
            schedule.Export = false;
            schedule.Behaviour.Extract = true;
            string folder = Path.Combine(controller.InstallationPath(), "Extracts", school.Guid.ToString());

            controller.RunExtract(school, schedule);

            XElement root = XDocument.Load(Path.Combine(folder, "behaviour.xml")).Root;
            Assert.Equal("Behaviour", root.Element("DtExtract").Element("Data").Value);
            // A header-only file holds just these four elements in this order, with no exceptions
            // file and no recorded failure.
            Assert.Equal(new[] { "DtInfo", "DtVersion", "DtExtract", "DtConfiguration" }, root.Elements().Select(e => e.Name.LocalName));
            Assert.False(File.Exists(Path.Combine(folder, "behaviour_exceptions.xml")));
            Assert.Null(school.Logs.Behaviour.LastFailure);
        }
    }
}
