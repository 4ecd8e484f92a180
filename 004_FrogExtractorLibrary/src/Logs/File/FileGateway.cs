/*
 * Hands out file loggers through one shared gateway. Instance builds the gateway on its first call
 * and keeps that call's controller; later calls return the same object and ignore their argument.
 * Log builds a fresh FileLogger on every call, passing the level, path, byte limit and count
 * straight through.
 */
using System.Xml.Serialization;


namespace FrogExtractorLibrary.Logs.File
{
    public class FileGateway
    {

        private static FileGateway instance;
        private Controller controller;

        private FileGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Provides a single instance for this gateway.
        /// </summary>
        public static FileGateway Instance(Controller controller)
        {
            if (FileGateway.instance == null)
            {
                FileGateway.instance = new FileGateway(controller);
            }
            return FileGateway.instance;
        }

        /// <summary>
        /// Gets a file logger.
        /// </summary>
        public FileLogger Log(LogType maxLevel, string path, long maxBytes, uint count)
        {
            return new FileLogger(maxLevel, path, maxBytes, count);
        }

    }
}
