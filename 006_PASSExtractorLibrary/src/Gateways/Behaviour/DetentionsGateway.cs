/*
 * Provides behaviour detentions as one shared instance, created by Instance from the first
 * controller passed in. _Has always returns false, so detentions are reported as unavailable for
 * every school.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Behaviour
{
    public class DetentionsGateway : FrogExtractorLibrary.Gateways.Behaviour.DetentionsGateway
    {
        private static DetentionsGateway instance;
        private Controller controller;

        private DetentionsGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static DetentionsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new DetentionsGateway(controller);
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

        protected override List<FrogExtractorLibrary.Data.Behaviours.Detention> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
