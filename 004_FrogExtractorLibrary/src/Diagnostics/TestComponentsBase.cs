/*
 * A bindable list of tests that also forwards test progress to listeners. Each On method adds a
 * fixed prefix, such as Test Failed:, and raises the matching event with the School as sender and
 * Debug as the log type. Nothing is raised when no handler is attached, and tests call these
 * through their Owner.
 */
using FrogExtractorLibrary.Logs;
using FrogExtractorLibrary.Settings;
using System.ComponentModel;

namespace FrogExtractorLibrary.Diagnostics
{
	public abstract class TestComponentsBase : BindingList<TestComponent>
	{
		public TestComponentsBase(School school)
		{
			// Needed by subclasses for the test cache and as the sender of every event.
			this.School = school;
		}

		public TestComponentsBase(School school, TestComponentsBase tests)
			: base(tests)
		{
			this.School = school;
		}

		public event LogsGateway.LogMessageEventHandler TestStarting;
		public event LogsGateway.LogMessageEventHandler TestMessage;
		public event LogsGateway.LogMessageEventHandler TestCompleted;
		public event LogsGateway.LogMessageEventHandler TestSuccess;
		public event LogsGateway.LogMessageEventHandler TestFailed;

		protected School School { get; set; }

		public void OnTestStarting(string message)
		{
			this.OnBaseMessage(TestStarting, "Test Starting: " + message);
		}

		public void OnTestCompleted(string message)
		{
			this.OnBaseMessage(TestCompleted, "Test Completed: " + message);
		}

		public void OnTestMessage(string message)
		{
			this.OnBaseMessage(TestMessage, message);
		}

		public void OnTestSuccess(string message)
		{
			this.OnBaseMessage(TestSuccess, "Test Success: " + message);
		}

		public void OnTestFailed(string message)
		{
			this.OnBaseMessage(TestFailed, "Test Failed: " + message);
		}

		private void OnBaseMessage(LogsGateway.LogMessageEventHandler handler, string message)
		{
			if (handler != null)
				handler(this.School, LogType.Debug, message);
		}
	}
}
