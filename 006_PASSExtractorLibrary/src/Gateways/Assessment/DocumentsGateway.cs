/*
 * Provides assessment documents as one shared instance, created by Instance from the first
 * controller passed in. _Has always returns false, so documents are reported as unavailable for
 * every school.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Assessment
{
    public class DocumentsGateway : FrogExtractorLibrary.Gateways.Assessment.DocumentsGateway
    {
        private static DocumentsGateway instance;
        private Controller controller;

        private DocumentsGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static DocumentsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new DocumentsGateway(controller);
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

        protected override void _Extract(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
