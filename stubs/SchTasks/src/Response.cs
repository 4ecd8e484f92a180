// Stands in for the SchTasks reply: the console output of one schtasks run, line by line.
using System;
using System.Collections.Generic;

namespace SchTasks
{
    public class Response
    {
        private Response(ResponseLine[] lines, string output, int exitCode)
        {
            Lines = lines;
            Output = output;
            ExitCode = exitCode;
        }

        public ResponseLine[] Lines { get; private set; }
        internal string Output { get; private set; }
        internal int ExitCode { get; private set; }

        /// <summary>
        /// Blank lines are left out, so a line without a prefix that follows an error continues it.
        /// </summary>
        internal static Response Parse(string output, int exitCode)
        {
            var lines = new List<ResponseLine>();
            foreach (string line in output.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None))
            {
                if (line.Trim().Length > 0)
                    lines.Add(ResponseLine.Parse(line));
            }
            return new Response(lines.ToArray(), output, exitCode);
        }

        /// <summary>
        /// The error lines with the lines that continue them, or the exit code when schtasks failed
        /// without saying why.
        /// </summary>
        internal string ErrorMessage()
        {
            var message = new List<string>();
            bool inError = false;
            foreach (ResponseLine line in Lines)
            {
                if (line.Type == ResponseLine.LineType.Error)
                    inError = true;
                else if (line.Type != ResponseLine.LineType.Empty)
                    inError = false;
                if (inError)
                    message.Add(line.Message);
            }
            if (message.Count == 0 && ExitCode != 0)
                message.Add("schtasks exited with code " + ExitCode + ".");
            return message.Count == 0 ? null : string.Join(Environment.NewLine, message);
        }
    }
}
