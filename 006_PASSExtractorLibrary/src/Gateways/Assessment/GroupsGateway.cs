/*
 * Provides assessment groups as one shared instance, created by Instance from the first controller
 * passed in. _Has always returns false, so assessment groups are reported as unavailable for every
 * school.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Assessment
{
    public class GroupsGateway : FrogExtractorLibrary.Gateways.Assessment.GroupsGateway
    {
        private static GroupsGateway instance;
        private Controller controller;

        private GroupsGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static GroupsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new GroupsGateway(controller);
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

        protected override List<FrogExtractorLibrary.Data.Assessment.Group> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
