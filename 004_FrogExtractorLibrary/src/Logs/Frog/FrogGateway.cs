/*
 * Keeps one gateway per process that holds the controller given to the first Instance call; later
 * calls return that same object and ignore whatever controller they pass.
 */
using System;

namespace FrogExtractorLibrary.Logs.Frog
{
    public class FrogGateway
    {

        private static FrogGateway instance;
        /// <summary>
        /// Set once, when the single instance is built.
        /// </summary>
        private Controller controller;

        private FrogGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Provides a single instance for this gateway.
        /// </summary>
        public static FrogGateway Instance(Controller controller)
        {
            if (FrogGateway.instance == null)
            {
                FrogGateway.instance = new FrogGateway(controller);
            }
            return FrogGateway.instance;
        }

        public FrogLogger Log()
        {
            throw new NotImplementedException("Frog logger not implemented.");
        }

    }
}
