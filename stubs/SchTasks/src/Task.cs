// Stands in for a SchTasks task: one task as "schtasks /QUERY /FO CSV /V" lists it, by the names
// of its columns.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SchTasks
{
    public class Task
    {
        private Task(Dictionary<string, string> columns)
        {
            string taskName = Column(columns, "TaskName");
            Name = taskName.Substring(taskName.LastIndexOf('\\') + 1);
            ScheduleType = Column(columns, "Schedule Type");
            ScheduledTaskState = Column(columns, "Scheduled Task State");
            StartDate = new TaskDate(Column(columns, "Start Date"));
            StartTime = new TaskTime(Column(columns, "Start Time"));
        }

        public string Name { get; private set; }
        /// <summary>Such as "Daily" or "Weekly".</summary>
        public string ScheduleType { get; private set; }
        /// <summary>"Enabled" or "Disabled".</summary>
        public string ScheduledTaskState { get; private set; }
        public TaskDate StartDate { get; private set; }
        public TaskTime StartTime { get; private set; }

        /// <summary>
        /// The first row under the header row; a task with several triggers has one row for each.
        /// </summary>
        internal static Task FromCsv(string csv)
        {
            List<string> header = null;
            foreach (string line in csv.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                List<string> fields = SplitCsv(line);
                if (header == null)
                {
                    header = fields;
                    continue;
                }
                if (fields.Count != header.Count)
                    continue;
                var columns = new Dictionary<string, string>();
                for (int i = 0; i < fields.Count; i++)
                    columns[header[i]] = fields[i];
                return new Task(columns);
            }
            return null;
        }

        private static string Column(Dictionary<string, string> columns, string name)
        {
            string value;
            return columns.TryGetValue(name, out value) ? value.Trim() : string.Empty;
        }

        /// <summary>
        /// Fields are quoted, and a quote inside a field is doubled.
        /// </summary>
        private static List<string> SplitCsv(string line)
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                        quoted = false;
                    else
                        field.Append(c);
                }
                else if (c == '"')
                    quoted = true;
                else if (c == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                    field.Append(c);
            }
            fields.Add(field.ToString());
            return fields;
        }

        /// <summary>
        /// The "Start Date" column, written in the machine's locale; "N/A" when the trigger has none.
        /// </summary>
        public class TaskDate
        {
            internal TaskDate(string value)
            {
                DateTime date;
                HasDate = DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.None, out date);
                Date = date.Date;
            }

            public bool HasDate { get; private set; }
            public DateTime Date { get; private set; }
        }

        /// <summary>
        /// The "Start Time" column, such as "19:30:00"; "N/A" when the trigger has none.
        /// </summary>
        public class TaskTime
        {
            internal TaskTime(string value)
            {
                DateTime time;
                HasTime = DateTime.TryParse(value, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out time);
                Time = time.TimeOfDay;
            }

            public bool HasTime { get; private set; }
            public TimeSpan Time { get; private set; }
        }
    }
}
