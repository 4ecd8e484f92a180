/*
 * Provides gradeset history as one shared instance, created by Instance from the first controller
 * passed in. _Has always returns false, so history is reported as unavailable for every school.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Gradesets
{
    public class HistoryGateway : FrogExtractorLibrary.Gateways.Gradesets.HistoryGateway
    {
        private static HistoryGateway instance;
        private Controller controller;

        private HistoryGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static HistoryGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new HistoryGateway(controller);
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

        protected override List<FrogExtractorLibrary.Data.Gradesets.History> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
