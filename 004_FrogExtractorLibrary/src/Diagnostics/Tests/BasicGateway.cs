/*
 * Builds a basic diagnostics test for a school, handing it the controller, and routes all five of
 * its events both to a dedicated basic.log file and to the controller's debug file log. The
 * gateway is a lazily created, static single instance. The returned TestsBasic is what
 * AdvancedGateway.Tests takes as its second argument.
 */
namespace FrogExtractorLibrary.Diagnostics.Tests
{
    public class BasicGateway
    {
        private static BasicGateway instance;
        private Controller controller;

        private BasicGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static BasicGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                // Created once; later calls return it and ignore their controller argument.
                instance = new BasicGateway(controller);
            }

            return instance;
        }

        public TestsBasic Tests(Settings.School school)
        {
            var fileLoggerDebug = controller.Logs().FileGateway().Log(Logs.LogType.Debug, controller.InstallationPath() + "Diagnostics\\basic.log", controller.MainSettings().LogFileBytesLimit, controller.MainSettings().LogFileCount);
            // Rotate runs before any handler is attached, so it happens before this test writes
            // anything to the file.
            fileLoggerDebug.Rotate(school);

            var fileLogEventHandlerDebug = new Logs.LogsGateway.LogMessageEventHandler(fileLoggerDebug.Log);

            var diagnosticsTest = new TestsBasic(school, controller);

            diagnosticsTest.TestCompleted += fileLogEventHandlerDebug;
            diagnosticsTest.TestFailed += fileLogEventHandlerDebug;
            diagnosticsTest.TestMessage += fileLogEventHandlerDebug;
            diagnosticsTest.TestStarting += fileLogEventHandlerDebug;
            diagnosticsTest.TestSuccess += fileLogEventHandlerDebug;

            // A new delegate is built for each event and nothing removes them, so each test object
            // keeps both logs subscribed.
            diagnosticsTest.TestCompleted += new Logs.LogsGateway.LogMessageEventHandler(controller.DebugFileLog.Log);
            diagnosticsTest.TestFailed += new Logs.LogsGateway.LogMessageEventHandler(controller.DebugFileLog.Log);
            diagnosticsTest.TestMessage += new Logs.LogsGateway.LogMessageEventHandler(controller.DebugFileLog.Log);
            diagnosticsTest.TestStarting += new Logs.LogsGateway.LogMessageEventHandler(controller.DebugFileLog.Log);
            diagnosticsTest.TestSuccess += new Logs.LogsGateway.LogMessageEventHandler(controller.DebugFileLog.Log);

            diagnosticsTest.OnTestMessage("Basic Diagnostic Test");
            diagnosticsTest.OnTestMessage("School: " + school.Name);
            diagnosticsTest.OnTestMessage("LA Code: " + school.LACode);
            diagnosticsTest.OnTestMessage("School Code: " + school.SchoolCode);

            return diagnosticsTest;
        }
    }
}
