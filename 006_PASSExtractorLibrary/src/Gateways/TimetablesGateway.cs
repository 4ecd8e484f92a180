/*
 * Acts as the PASS entry point for timetable data by handing callers the PASS-specific
 * sub-gateways for days, timetable instances, lessons and periods. It holds no data of its own.
 * Its only state is the controller captured by the first Instance call, which each accessor passes
 * on to the matching sub-gateway's Instance factory.
 */
using FrogExtractorLibrary;
using FrogExtractorLibrary.Gateways.Timetables;
using FrogExtractorLibrary.Settings;
using PASSExtractorLibrary.Gateways.Timetables;

namespace PASSExtractorLibrary.Gateways
{
    /// <summary>
    /// An ExtractorLibrary Timetables model gateway that uses the PASSExtractorLibrary logic
    /// </summary>
    public class TimetablesGateway : FrogExtractorLibrary.Gateways.TimetablesGateway
    {
        private static TimetablesGateway instance;
        private Controller controller;

        private TimetablesGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Returns a singleton of the TimetablesGateway class
        /// </summary>
        /// <param name="controller">
        /// A reference to the Controller class that will be used
        /// </param>
        /// <returns></returns>
        public static TimetablesGateway Instance(Controller controller)
        {
            // Later calls return the first instance and ignore their controller argument.
            if (instance == null)
            {
                instance = new TimetablesGateway(controller);
            }
            return instance;
        }

        /// <summary>
        /// DaysGateway is itself a singleton, so repeated calls return the same object, and only
        /// the controller passed on the first call to DaysGateway.Instance is kept.
        /// </summary>
        public override FrogExtractorLibrary.Gateways.Timetables.DaysGateway Days()
        {
            return PASSExtractorLibrary.Gateways.Timetables.DaysGateway.Instance(controller);
        }

        public override FrogExtractorLibrary.Gateways.Timetables.InstanceGateway Instances()
        {
            return PASSExtractorLibrary.Gateways.Timetables.InstanceGateway.Instance(controller);
        }

        public override FrogExtractorLibrary.Gateways.Timetables.LessonsGateway Lessons()
        {
            return PASSExtractorLibrary.Gateways.Timetables.LessonsGateway.Instance(controller);
        }

        public override FrogExtractorLibrary.Gateways.Timetables.PeriodsGateway Periods()
        {
            return PASSExtractorLibrary.Gateways.Timetables.PeriodsGateway.Instance(controller);
        }
    }
}
