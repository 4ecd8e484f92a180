/*
 * Provides negative behaviour records in two modes, by date range and latest, as one shared
 * instance created on the first Instance call. _HasByDates and _HasLatest both return false, so
 * neither mode is offered for any school.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Behaviour
{
    public class NegativeGateway : FrogExtractorLibrary.Gateways.Behaviour.NegativeGateway
    {
        private static NegativeGateway instance;
        private Controller controller;

        private NegativeGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Only the first call's controller is kept. Every later call returns that same object.
        /// </summary>
        public static NegativeGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new NegativeGateway(controller);
            }

            return instance;
        }

        protected override bool _HasByDates()
        {
            return false;
        }

        /// <summary>
        /// Fixed at false. Neither check depends on the school or on the dates requested.
        /// </summary>
        protected override bool _HasLatest()
        {
            return false;
        }

        protected override List<FrogExtractorLibrary.Data.Behaviours.Negative> _ExtractByDates(FrogExtractorLibrary.Settings.School school, DateTime from, DateTime to)
        {
            throw new NotImplementedException();
        }

        protected override List<FrogExtractorLibrary.Data.Behaviours.Negative> _ExtractLatest(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
