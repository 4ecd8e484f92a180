/*
 * Writes timestamped log lines to the console in a colour per level, skipping messages below a
 * threshold that can be changed after construction.
 */
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Logs.Console
{
    public class ConsoleLogger : ILogger
    {
        LogType maxLevel;
        readonly Dictionary<LogType, ConsoleColor> colourMap = new Dictionary<LogType, ConsoleColor>()
        { 
            { LogType.Debug, ConsoleColor.DarkYellow }, {LogType.Info, ConsoleColor.Gray}, { LogType.Warning, ConsoleColor.DarkMagenta }, { LogType.Error, ConsoleColor.DarkRed }, { LogType.Username, ConsoleColor.DarkMagenta }
        };


        public ConsoleLogger(LogType maxLevel)
        {
            this.maxLevel = maxLevel;
        }

        public void SetMaxLevel(LogType maxLevel)
        {
            this.maxLevel = maxLevel;
        }

        public void Log(School school, LogType type, string message)
        {
            // Compares the enum's underlying values, so only types declared at or after maxLevel
            // in LogType are printed.
            if (type >= maxLevel)
            {
                ConsoleColor previousColour = System.Console.ForegroundColor;

                // A type missing from colourMap throws KeyNotFoundException here, before anything
                // is written; otherwise the previous colour is restored after each line.
                System.Console.ForegroundColor = colourMap[type];
                System.Console.WriteLine("{0} : {1} : {2}", DateTime.Now.ToString("s"), type.ToString(), message);
                System.Console.ForegroundColor = previousColour;
            }
        }
    }
}
