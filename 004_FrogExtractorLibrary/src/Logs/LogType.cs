/*
 * Log entry kinds for ILogger.Log; Code is first, the default.
 */
namespace FrogExtractorLibrary.Logs
{
    public enum LogType
    {
        Code,
        Debug,
        Info,
        Warning,
        Error,
        Username
    }
}
