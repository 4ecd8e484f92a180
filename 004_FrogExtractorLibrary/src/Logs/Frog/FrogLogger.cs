/*
 * Supplies an ILogger implementation whose Log method receives a school, a log type and message
 * text.
 */
using System;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Logs.Frog
{
    public class FrogLogger : ILogger
    {
        public void Log(School school, LogType type, string message)
        {
            throw new NotImplementedException("Frog logger not implemented.");
        }
    }
}
