/*
 * Provides assessment resultsets as one shared instance, created by Instance from the first
 * controller passed in. _Has always returns false, so resultsets are reported as unavailable for
 * every school.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Assessment
{
    public class ResultsetsGateway : FrogExtractorLibrary.Gateways.Assessment.ResultsetsGateway
    {
        private static ResultsetsGateway instance;
        private Controller controller;

        private ResultsetsGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static ResultsetsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new ResultsetsGateway(controller);
            }

            return instance;
        }

        /// <summary>
        /// The answer is fixed and never reads the controller or any school setting.
        /// </summary>
        protected override bool _Has()
        {
            return false;
        }

        protected override List<FrogExtractorLibrary.Data.Assessment.Resultset> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
