/*
 * Provides document categories as one shared instance, created by Instance from the first
 * controller passed in. _Has always returns false, so categories are reported as unavailable for
 * every school.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Documents
{
    public class CategoriesGateway : FrogExtractorLibrary.Gateways.Documents.CategoriesGateway
    {
        private static CategoriesGateway instance;
        private Controller controller;

        private CategoriesGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static CategoriesGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new CategoriesGateway(controller);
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

        protected override List<FrogExtractorLibrary.Data.Documents.Category> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
