// Stands in for one line of schtasks console output, such as "ERROR: Invalid syntax." or
// "SUCCESS: The scheduled task ... has successfully been created."
namespace SchTasks
{
    public class ResponseLine
    {
        /// <summary>
        /// Empty is a line with no prefix: it carries on the line before it.
        /// </summary>
        public enum LineType
        {
            Empty,
            Error,
            Warning,
            Success,
            Info
        }

        private ResponseLine(LineType type, string message)
        {
            Type = type;
            Message = message;
        }

        public LineType Type { get; private set; }
        public string Message { get; private set; }

        internal static ResponseLine Parse(string line)
        {
            string text = line.Trim();
            foreach (LineType type in new[] { LineType.Error, LineType.Warning, LineType.Success, LineType.Info })
            {
                string prefix = type.ToString().ToUpperInvariant() + ":";
                if (text.StartsWith(prefix, System.StringComparison.OrdinalIgnoreCase))
                    return new ResponseLine(type, text.Substring(prefix.Length).Trim());
            }
            return new ResponseLine(LineType.Empty, text);
        }
    }
}
