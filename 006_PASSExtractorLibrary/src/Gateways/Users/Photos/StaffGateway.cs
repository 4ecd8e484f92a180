using FrogExtractorLibrary;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Users.Photos
{
    /// <summary>
    /// An ExtractorLibrary Users.Photos.Staff model gateway that uses the PASSExtractorLibrary logic
    /// </summary>
    public class StaffGateway : FrogExtractorLibrary.Gateways.Users.Photos.StaffGateway
    {
        /// <summary>
        /// Only the first controller passed to Instance is kept; the base class receives it.
        /// </summary>
        private static StaffGateway instance;

        private StaffGateway(Controller controller) : base(controller)
        {

        }

        /// <summary>
        /// Returns a singleton of the Users.Photos.StaffGateway class
        /// </summary>
        /// <param name="controller">
        /// A reference to the Controller class that will be used
        /// </param>
        /// <returns></returns>
        public static StaffGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new StaffGateway(controller);
            }
            return instance;
        }

        /// <summary>
        /// Staff photos are reported as unavailable, so _ExtractPhotosData should not be reached;
        /// it throws if called.
        /// </summary>
        protected override bool _Has()
        {
            return false;
        }

        public override Dictionary<string, byte[]> _ExtractPhotosData(School school)
        {
            throw new NotImplementedException();
        }
    }
}
