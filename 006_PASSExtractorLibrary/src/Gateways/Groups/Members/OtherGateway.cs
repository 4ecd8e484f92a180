/*
 * Supplies no membership data for the other group kind. _Has reports false and _Extract returns a
 * new empty list, so callers get an empty result rather than null.
 */
using FrogExtractorLibrary;
using System.Collections.Generic;

using PASSExtractorLibrary;
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Gateways.Groups.Members
{
    public class OtherGateway : FrogExtractorLibrary.Gateways.Groups.Members.OtherGateway
    {
        private static OtherGateway instance;
        private Controller controller;

        private OtherGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Returns the shared instance, creating it with the first controller passed.
        /// </summary>
        public static OtherGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new OtherGateway(controller);
            }
            return instance;
        }

        /// <summary>
        /// False marks this category as not provided by these tables.
        /// </summary>
        protected override bool _Has()
        {
            return false;
        }

        protected override List<FrogExtractorLibrary.Data.Groups.Members.Other> _Extract(School school)
        {
            return new List<FrogExtractorLibrary.Data.Groups.Members.Other>();
        }
    }
}
