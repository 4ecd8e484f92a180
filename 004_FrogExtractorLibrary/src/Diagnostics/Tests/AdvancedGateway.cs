/*
 * Builds an advanced diagnostics test for a school and wires its five events to two logs: a
 * dedicated advanced.log file and the controller's debug file log. A single gateway instance is
 * kept in a static field and reused. Each Tests call creates a fresh logger and a fresh test
 * object.
 */
namespace FrogExtractorLibrary.Diagnostics.Tests
{
    public class AdvancedGateway
    {
        private static AdvancedGateway instance;
        private Controller controller;

        private AdvancedGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static AdvancedGateway Instance(Controller controller)
        {
            // Only the first call creates the instance, so the controller passed on later calls is
            // ignored.
            if (instance == null)
            {
                instance = new AdvancedGateway(controller);
            }

            return instance;
        }

        public TestsAdvanced Tests(Settings.School school, TestsBasic basicTests)
        {
            // The path is joined by plain concatenation, so InstallationPath() must already end
            // with a separator. The size and file-count limits come from the main settings.
            var fileLoggerDebug = controller.Logs().FileGateway().Log(Logs.LogType.Debug, controller.InstallationPath() + "Diagnostics\\advanced.log", controller.MainSettings().LogFileBytesLimit, controller.MainSettings().LogFileCount);
            fileLoggerDebug.Rotate(school);

            var fileLogEventHandlerDebug = new Logs.LogsGateway.LogMessageEventHandler(fileLoggerDebug.Log);
 
            var diagnosticsTest = new TestsAdvanced(school, basicTests);
            
            diagnosticsTest.TestCompleted += fileLogEventHandlerDebug;
            diagnosticsTest.TestFailed += fileLogEventHandlerDebug;
            diagnosticsTest.TestMessage += fileLogEventHandlerDebug;
            diagnosticsTest.TestStarting += fileLogEventHandlerDebug;
            diagnosticsTest.TestSuccess += fileLogEventHandlerDebug;

            diagnosticsTest.TestCompleted += new Logs.LogsGateway.LogMessageEventHandler(controller.DebugFileLog.Log);
            diagnosticsTest.TestFailed += new Logs.LogsGateway.LogMessageEventHandler(controller.DebugFileLog.Log);
            diagnosticsTest.TestMessage += new Logs.LogsGateway.LogMessageEventHandler(controller.DebugFileLog.Log);
            diagnosticsTest.TestStarting += new Logs.LogsGateway.LogMessageEventHandler(controller.DebugFileLog.Log);
            diagnosticsTest.TestSuccess += new Logs.LogsGateway.LogMessageEventHandler(controller.DebugFileLog.Log);
 
            // These header lines are raised after both handlers are attached, so they are written
            // to both logs.
            diagnosticsTest.OnTestMessage("Advanced Diagnostic Test");
            diagnosticsTest.OnTestMessage("School: " + school.Name);
            diagnosticsTest.OnTestMessage("LA Code: " + school.LACode);
            diagnosticsTest.OnTestMessage("School Code: " + school.SchoolCode);

            return diagnosticsTest;
        }
    }
}
