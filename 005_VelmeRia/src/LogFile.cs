/*
 * Plain record for one log file: its Guid, its kind from LogFileType, the school name and the file
 * path, all set by the constructor and still settable afterwards.
 */
using System;

namespace VelmeRia
{
    public class LogFile
    {
        public enum LogFileType
        {
            Default,
            Debug,
            Diagnostics_Basic,
            Diagnostics_Advanced,
            Exceptions
        }

        public LogFile(Guid guid, LogFileType type, string schoolName, string path)
        {
            Guid = guid;
            Type = type;
            SchoolName = schoolName;
            Path = path;
        }

        public Guid Guid { get; set; }
        public LogFileType Type { get; set; }
        public string SchoolName { get; set; }
        public string Path { get; set; }
    }
}
