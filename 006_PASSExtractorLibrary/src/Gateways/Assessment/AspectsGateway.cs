/*
 * Provides assessment aspects as one shared instance, created by Instance from the first
 * controller passed in. _Has always returns false, so this gateway reports aspects as unavailable
 * for every school.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Assessment
{
    public class AspectsGateway : FrogExtractorLibrary.Gateways.Assessment.AspectsGateway
    {
        private static AspectsGateway instance;
        private Controller controller;

        private AspectsGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static AspectsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new AspectsGateway(controller);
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

        protected override List<FrogExtractorLibrary.Data.Assessment.Aspect> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
