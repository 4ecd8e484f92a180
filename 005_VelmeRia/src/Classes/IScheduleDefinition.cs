/*
 * Contract for filling in a SchoolSchedule, returning the populated schedule.
 */
using FrogExtractorLibrary.Settings;

namespace VelmeRia.Classes
{
    public interface IScheduleDefinition
    {
        SchoolSchedule PopulateSchedule(SchoolSchedule schedule);
    }
}
