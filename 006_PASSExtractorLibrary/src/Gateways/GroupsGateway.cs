/*
 * Groups the six PASS group sub-gateways under one object. It extracts nothing itself; each
 * accessor returns the matching sub-gateway's single instance, passing down the controller stored
 * when Instance first created this gateway.
 */
using FrogExtractorLibrary.Gateways;
using PASSExtractorLibrary.Gateways.Groups;

namespace PASSExtractorLibrary.Gateways
{
    public class GroupsGateway : FrogExtractorLibrary.Gateways.GroupsGateway
    {
        /// <summary>
        /// Static and created on first use, so every caller of Instance shares this one gateway.
        /// </summary>
        private static GroupsGateway instance;
        private Controller controller;

        private GroupsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// A controller passed after the first call has no effect, because the existing gateway is
        /// returned.
        /// </summary>
        public static GroupsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new GroupsGateway(controller);
            }

            return instance;
        }

        /// <summary>
        /// All six accessors pass the same stored controller.
        /// </summary>
        public override FrogExtractorLibrary.Gateways.Groups.HouseGateway House()
        {
            return PASSExtractorLibrary.Gateways.Groups.HouseGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Groups.MembersGateway Members()
        {
            return PASSExtractorLibrary.Gateways.Groups.MembersGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Groups.OtherGateway Other()
        {
            return PASSExtractorLibrary.Gateways.Groups.OtherGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Groups.RegistrationGateway Registration()
        {
            return PASSExtractorLibrary.Gateways.Groups.RegistrationGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Groups.TeachingGateway Teaching()
        {
            return PASSExtractorLibrary.Gateways.Groups.TeachingGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Groups.YearGateway Year()
        {
            return PASSExtractorLibrary.Gateways.Groups.YearGateway.Instance(this.controller);
        }
    }
}
