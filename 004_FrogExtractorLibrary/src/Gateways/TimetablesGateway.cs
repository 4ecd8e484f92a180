/*
 * Abstract root whose subclass returns the timetable days, lessons, periods and instances
 * sub-gateways.
 */
using FrogExtractorLibrary.Gateways.Timetables;

namespace FrogExtractorLibrary.Gateways
{
    public abstract class TimetablesGateway
    {
        public abstract DaysGateway Days();
        public abstract LessonsGateway Lessons();
        public abstract PeriodsGateway Periods();
        public abstract InstanceGateway Instances();
    }
}
