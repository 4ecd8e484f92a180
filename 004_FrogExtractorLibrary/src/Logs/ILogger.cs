/*
 * One-method logging contract: a message tagged with its school and LogType.
 */
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Logs
{
    public interface ILogger
    {
        #region Methods (1) 

        void Log(School school, LogType type, string message);
        #endregion Methods 
    }
}
