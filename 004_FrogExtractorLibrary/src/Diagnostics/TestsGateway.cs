/*
 * Hands out the basic and advanced test gateways, logging each request first; one instance is kept
 * for the process.
 */
using FrogExtractorLibrary.Logs;
using FrogExtractorLibrary.Diagnostics.Tests;

namespace FrogExtractorLibrary.Diagnostics
{
	public class TestsGateway
	{
		private static TestsGateway instance;
		private Controller controller;

		private TestsGateway(Controller controller)
		{
			this.controller = controller;
		}

		public static TestsGateway Instance(Controller controller)
		{
			// The controller passed on later calls is ignored once the instance exists.
			if (instance == null)
				instance = new TestsGateway(controller);
			return instance;
		}

		public BasicGateway Basic()
		{
			this.controller.Logs().LogDebug(null, "Getting tests basic gateway");
			return BasicGateway.Instance(this.controller);
		}

		public AdvancedGateway Advanced()
		{
			this.controller.Logs().LogDebug(null, "Getting tests advanced gateway");
			return AdvancedGateway.Instance(this.controller);
		}
	}
}
