using FrogExtractorLibrary;
using FrogExtractorLibrary.Gateways.Users;
using FrogExtractorLibrary.Settings;
using PASSExtractorLibrary.Gateways.Users;

namespace PASSExtractorLibrary.Gateways
{
    /// <summary>
    /// An ExtractorLibrary Users model gateway that uses the PASSExtractorLibrary logic
    /// </summary>
    public class UsersGateway : FrogExtractorLibrary.Gateways.UsersGateway
    {
        /// <summary>
        /// Only the first controller passed to Instance is kept; later calls return this instance
        /// unchanged.
        /// </summary>
        private static UsersGateway instance;
        private Controller controller;

        private UsersGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Returns a singleton of the UsersGateway class
        /// </summary>
        /// <param name="controller">
        /// A reference to the Controller class that will be used
        /// </param>
        /// <returns></returns>
        public static UsersGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new UsersGateway(controller);
            }
            return instance;
        }

        /// <summary>
        /// Each child gateway is itself a singleton built from this gateway's controller, so
        /// repeated calls return the same objects.
        /// </summary>
        public override FrogExtractorLibrary.Gateways.Users.ParentsGateway Parents()
        {
            return PASSExtractorLibrary.Gateways.Users.ParentsGateway.Instance(controller);
        }

        public override FrogExtractorLibrary.Gateways.Users.StaffGateway Staff()
        {
            return PASSExtractorLibrary.Gateways.Users.StaffGateway.Instance(controller);
        }

        public override FrogExtractorLibrary.Gateways.Users.StudentsGateway Students()
        {
            return PASSExtractorLibrary.Gateways.Users.StudentsGateway.Instance(controller);
        }
    }
}
