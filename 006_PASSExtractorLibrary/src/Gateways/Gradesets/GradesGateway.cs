/*
 * Provides gradeset grades as one shared instance, created by Instance from the first controller
 * passed in. _Has always returns false, so grades are reported as unavailable for every school.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Gradesets
{
    public class GradesGateway : FrogExtractorLibrary.Gateways.Gradesets.GradesGateway
    {
        private static GradesGateway instance;
        private Controller controller;

        private GradesGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static GradesGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new GradesGateway(controller);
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

        protected override List<FrogExtractorLibrary.Data.Gradesets.Grade> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
