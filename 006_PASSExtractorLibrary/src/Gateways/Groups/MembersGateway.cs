/*
 * Hands out the membership gateways for each group kind: house, other, registration, teaching and
 * year. Each one is its own singleton. Every accessor passes this gateway's controller on, but a
 * child gateway that already exists keeps the controller it was first created with.
 */
using FrogExtractorLibrary;
using PASSExtractorLibrary.Gateways.Groups.Members;

namespace PASSExtractorLibrary.Gateways.Groups
{
    public class MembersGateway : FrogExtractorLibrary.Gateways.Groups.MembersGateway
    {
        private static MembersGateway instance;
        private Controller controller;

        private MembersGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Creates the instance on the first call only. The controller stored then is the one later
        /// forwarded to the child gateways.
        /// </summary>
        public static MembersGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new MembersGateway(controller);
            }
            return instance;
        }

        /// <summary>
        /// Each accessor returns the local subclass typed as its base gateway, so callers work only
        /// with the base types.
        /// </summary>
        public override FrogExtractorLibrary.Gateways.Groups.Members.HouseGateway House()
        {
            return PASSExtractorLibrary.Gateways.Groups.Members.HouseGateway.Instance(controller);
        }

        public override FrogExtractorLibrary.Gateways.Groups.Members.OtherGateway Other()
        {
            return PASSExtractorLibrary.Gateways.Groups.Members.OtherGateway.Instance(controller);
        }

        public override FrogExtractorLibrary.Gateways.Groups.Members.RegistrationGateway Registration()
        {
            return PASSExtractorLibrary.Gateways.Groups.Members.RegistrationGateway.Instance(controller);
        }

        public override FrogExtractorLibrary.Gateways.Groups.Members.TeachingGateway Teaching()
        {
            return PASSExtractorLibrary.Gateways.Groups.Members.TeachingGateway.Instance(controller);
        }

        public override FrogExtractorLibrary.Gateways.Groups.Members.YearGateway Year()
        {
            return PASSExtractorLibrary.Gateways.Groups.Members.YearGateway.Instance(controller);
        }
    }
}
