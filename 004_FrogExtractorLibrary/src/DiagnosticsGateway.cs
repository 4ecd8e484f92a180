/*
 * Hands out the tests gateway through one shared instance created on first request.
 */
using FrogExtractorLibrary.Logs;
using FrogExtractorLibrary.Diagnostics;

namespace FrogExtractorLibrary {

    public class DiagnosticsGateway {

        private static DiagnosticsGateway instance;

        private Controller controller;

        private DiagnosticsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// The controller passed on the first call is stored; later calls return that same instance
        /// and ignore their argument.
        /// </summary>
        public static DiagnosticsGateway Instance(Controller controller)
        {
            if(instance == null)
            {
                instance = new DiagnosticsGateway(controller);
            }

            return instance;
        }

        /// <summary>
        /// Logs a debug line through the stored controller on each call.
        /// </summary>
        public TestsGateway Tests()
        {
            controller.Logs().LogDebug(null, "Getting tests gateway instance.");

            return TestsGateway.Instance(controller);
        }

    }

}
