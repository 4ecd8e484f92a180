namespace PASSExtractorLibrary.Gateways.Assessment
{
    /// <summary>
    /// Assessment results gateway. Both the by-dates and the latest queries report no data.
    /// </summary>
    public class ResultsGateway : FrogExtractorLibrary.Gateways.Assessment.ResultsGateway
    {
        private static ResultsGateway instance;
        private Controller controller;

        private ResultsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Only the first call builds the instance, so a controller passed on later calls is
        /// ignored.
        /// </summary>
        public static ResultsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new ResultsGateway(controller);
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
    }
}
