/*
 * Single lazily created instance that hands out console loggers. The controller from the first
 * Instance call is kept and later arguments are ignored. Each Log call returns a new, separate
 * ConsoleLogger.
 */
using System;

namespace FrogExtractorLibrary.Logs.Console
{
    public class ConsoleGateway
    {
        private static ConsoleGateway instance;
        private readonly Controller controller;

        private ConsoleGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static ConsoleGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new ConsoleGateway(controller);
            }

            return instance;
        }

        public ConsoleLogger Log(LogType maxLevel)
        {
            return new ConsoleLogger(maxLevel);
        }
    }
}
