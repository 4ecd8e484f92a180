using FrogExtractorLibrary;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Users.Photos
{
    /// <summary>
    /// An ExtractorLibrary Users.Photos.Student model gateway that uses the PASSExtractorLibrary logic
    /// </summary>
    public class StudentsGateway : FrogExtractorLibrary.Gateways.Users.Photos.StudentsGateway
    {
        /// <summary>
        /// Only the first controller passed to Instance is kept; the base class receives it.
        /// </summary>
        private static StudentsGateway instance;

        private StudentsGateway(Controller controller)
            : base(controller)
        {
        }

        /// <summary>
        /// Returns a singleton of the Users.Photos.StudentsGateway class
        /// </summary>
        /// <param name="controller">
        /// A reference to the Controller class that will be used
        /// </param>
        /// <returns></returns>
        public static StudentsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new StudentsGateway(controller);
            }
            return instance;
        }

        /// <summary>
        /// Student photos are reported as unavailable, so _ExtractPhotosData should not be reached;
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
