// Stands in for the SchTasks argument builder: the switches of "schtasks /CREATE".
using System.Text;

namespace SchTasks
{
    public class ArgsBuilder
    {
        /// <summary>
        /// The schtasks /SC values the callers use.
        /// </summary>
        public enum ScheduleOptions
        {
            DAILY,
            WEEKLY
        }

        private readonly string taskName;
        private readonly string exePath;
        private readonly string commandLine;
        private readonly ScheduleOptions schedule;

        internal ArgsBuilder(string taskName, string exePath, string commandLine, ScheduleOptions schedule)
        {
            this.taskName = taskName;
            this.exePath = exePath;
            this.commandLine = commandLine;
            this.schedule = schedule;
        }

        /// <summary>/SD, in the date format of the machine's locale.</summary>
        public string StartDate { get; set; }
        /// <summary>/ST</summary>
        public string StartTime { get; set; }
        /// <summary>/RU</summary>
        public string RunAsUsername { get; set; }
        /// <summary>/D, for a weekly schedule (MON, TUE, ...).</summary>
        public string Days { get; set; }

        /// <summary>
        /// Every switch is preceded by a space, so the result follows "/CREATE" directly. The task
        /// to run is the quoted program path then its command line; quotes inside /TR are
        /// escaped as \" for schtasks.
        /// </summary>
        public string GetArguments()
        {
            var args = new StringBuilder();
            Append(args, "TN", taskName);
            string run = "\"" + exePath + "\"";
            if (!string.IsNullOrEmpty(commandLine))
                run += " " + commandLine;
            Append(args, "TR", run);
            args.Append(" /SC ").Append(schedule.ToString());
            Append(args, "SD", StartDate);
            Append(args, "ST", StartTime);
            Append(args, "RU", RunAsUsername);
            Append(args, "D", Days);
            return args.ToString();
        }

        private static void Append(StringBuilder args, string name, string value)
        {
            if (value == null)
                return;
            args.Append(" /").Append(name).Append(" \"").Append(value.Replace("\"", "\\\"")).Append("\"");
        }
    }
}
