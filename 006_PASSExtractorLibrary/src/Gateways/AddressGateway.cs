/*
 * Address gateway for PASS that reports no address data, because _Has returns false; Instance
 * creates its one gateway on the first call.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Gateways;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways
{
    class AddressGateway : FrogExtractorLibrary.Gateways.AddressGateway
    {
        private static AddressGateway instance;
        private Controller controller;

        private AddressGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Only the first caller's controller is stored; later calls return the existing gateway
        /// and ignore their argument.
        /// </summary>
        public static AddressGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new AddressGateway(controller);
            }

            return instance;
        }

        protected override bool _Has()
        {
            return false;
        }

        protected override List<Address> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
