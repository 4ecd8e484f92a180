/*
 * Appends log lines to one file per school, named from the configured path, the school's Guid and
 * a two-digit backup number. Log always writes backup 00, overwriting it once it grows past
 * maxBytes. Rotate shifts numbered files up by one and deletes the highest, so the next Log starts
 * a fresh 00 file; count sets how many numbered files Rotate keeps.
 */
using FrogExtractorLibrary.Settings;
using System;
using System.IO;

namespace FrogExtractorLibrary.Logs.File
{
    public class FileLogger : ILogger
    {
        readonly LogType maxLevel;
        readonly string path;
        uint count;
        long maxBytes;


        public FileLogger(LogType maxLevel, string path, long maxBytes, uint count)
        {
            this.path = path;
            this.maxLevel = maxLevel;
            this.maxBytes = maxBytes;
            this.count = count;
        }

        public void Log(School school, LogType type, string message)
        {
            if (type >= maxLevel)
            {
                bool append = true;

                FileInfo file = new FileInfo(GetPath(school, 0));

                if (!file.Directory.Exists)
                {
                    Directory.CreateDirectory(file.Directory.FullName);
                }

                // Size is checked before writing, so the file can exceed maxBytes by the last
                // line; with maxBytes 1000, a 1001-byte file is overwritten rather than appended
                // to.
                if (file.Exists && file.Length > maxBytes)
                {
                    append = false;
                }

                using (var writer = new StreamWriter(file.FullName, append))
                {
                    if(!append)
                    {
                        // Marks the overwrite at the top of the fresh file, tagged Info whatever
                        // the incoming type.
                        writer.WriteLine("{0} : {1} : {2}", DateTime.Now.ToString("s"), LogType.Info.ToString(), "File size (" + maxBytes + "bytes) reached, truncating log.");
                    }

                    writer.WriteLine("{0} : {1} : {2}", DateTime.Now.ToString("s"), type.ToString(), message);
                }
            }
        }

        public void SetMaxBytes(long maxBytes)
        {
            this.maxBytes = maxBytes;
        }

        public void SetCount(uint count)
        {
            this.count = count;
        }

        public void Rotate(School[] schools)
        {
            foreach (School school in schools)
            {
                Rotate(school);
            }
        }

        public void Rotate(School school)
        {
            // if the log file exists
            if(System.IO.File.Exists(GetPath(school, 0)))
            {
                // rotate the logs
                for (uint i = count - 1; i < uint.MaxValue; i--)
                {
                    // i counts down from count - 1 and the loop ends when it wraps past 0 to
                    // uint.MaxValue; count 3 visits 2, 1, 0, and count 0 does nothing. Going from
                    // high to low frees each target before anything is moved into it.
                    string thisLog = GetPath(school, i);
                    string nextLog = GetPath(school, i + 1);

                    if (System.IO.File.Exists(thisLog))
                    {
                        // For count 3, file 02 is deleted, then 01 moves to 02 and 00 moves to 01.
                        if (i == count - 1)
                        {
                            System.IO.File.Delete(thisLog);
                        }
                        else
                        {
                            System.IO.File.Move(thisLog, nextLog);
                        }
                    }
                }
            }
        }

        /// <summary>
        ///  adds the school guid plus a numbered backup to the filename
        /// </summary>
        /// <returns>full name of file with school guid and backup applied</returns>
        private string GetPath(School school, uint number)
        {
            string guid = school == null ? Guid.Empty.ToString() : school.Guid.ToString();
            // The guid goes right after the last backslash or slash. If the path has neither,
            // LastIndexOfAny gives -1 and the guid goes at the start.
            string location = path.Insert(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1, guid + "_");
            // For path logs/app.log, school Guid G and number 3 this gives logs/G_app_03.log. A
            // path with no dot makes LastIndexOf return -1 and Insert throw.
            return location.Insert(location.LastIndexOf('.'), "_" + number.ToString("D2"));
        }
    }
}
