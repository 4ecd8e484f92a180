/*
 * Supplies no groups of the other kind. _Has reports false, and _Extract returns a fresh empty
 * list instead of querying.
 */
using FrogExtractorLibrary;
using System.Collections.Generic;

using PASSExtractorLibrary;
using FrogExtractorLibrary.Data.Groups;
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Gateways.Groups
{
    public class OtherGateway : FrogExtractorLibrary.Gateways.Groups.OtherGateway
    {
        private static OtherGateway instance;
        private Controller controller;

        private OtherGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// The instance is made once; later controller arguments have no effect.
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
        /// False marks this group kind as unavailable from these tables.
        /// </summary>
        protected override bool _Has()
        {
            return false;
        }

        protected override List<FrogExtractorLibrary.Data.Groups.Other> _Extract(School school)
        {
            return new List<FrogExtractorLibrary.Data.Groups.Other>();
        }
    }
}
