namespace PASSExtractorLibrary.Gateways.Attendance
{
    /// <summary>
    /// Registration attendance gateway. The by-dates, latest and summary queries all report no
    /// data.
    /// </summary>
    public class RegistrationsGateway : FrogExtractorLibrary.Gateways.Attendance.RegistrationsGateway
    {
        private static RegistrationsGateway instance;
        private Controller controller;

        private RegistrationsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Only the first call builds the instance, so a controller passed on later calls is
        /// ignored.
        /// </summary>
        public static RegistrationsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new RegistrationsGateway(controller);
            }

            return instance;
        }

        protected override bool _HasByDates()
        {
            return false;
        }

        protected override bool _HasLatest()
        {
            return false;
        }

        protected override bool _HasSummary()
        {
            return false;
        }
    }
}
