/*
 * Provides assessment results in two modes, by date range and latest, as one shared instance
 * created on the first Instance call. Both availability checks, _HasByDates and _HasLatest, return
 * false, so neither mode is offered for any school.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Assessment
{
    public class ResultsGateway : FrogExtractorLibrary.Gateways.Assessment.ResultsGateway
    {
        private static ResultsGateway instance;
        private Controller controller;

        private ResultsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Only the first call's controller is stored. Later calls get the same object back,
        /// whatever they pass.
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

        /// <summary>
        /// Fixed at false, like the date-range check above.
        /// </summary>
        protected override bool _HasLatest()
        {
            return false;
        }

        protected override List<FrogExtractorLibrary.Data.Assessment.Result> _ExtractByDates(FrogExtractorLibrary.Settings.School school, DateTime from, DateTime to)
        {
            throw new NotImplementedException();
        }

        protected override List<FrogExtractorLibrary.Data.Assessment.Result> _ExtractLatest(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
