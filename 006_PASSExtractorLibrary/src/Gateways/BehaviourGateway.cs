/*
 * Groups the three PASS behaviour sub-gateways; each accessor returns that sub-gateway's single
 * instance, built with the controller this gateway stored when first created.
 */
using FrogExtractorLibrary.Gateways;
using PASSExtractorLibrary.Gateways.Behaviour;

namespace PASSExtractorLibrary.Gateways
{
    public class BehaviourGateway : FrogExtractorLibrary.Gateways.BehaviourGateway
    {
        private static BehaviourGateway instance;
        private Controller controller;

        private BehaviourGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// The first call fixes the controller; any later argument is ignored because the cached
        /// gateway is returned.
        /// </summary>
        public static BehaviourGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new BehaviourGateway(controller);
            }

            return instance;
        }

        /// <summary>
        /// Detentions, Negative and Positive all pass the same stored controller down.
        /// </summary>
        public override FrogExtractorLibrary.Gateways.Behaviour.DetentionsGateway Detentions()
        {
            return PASSExtractorLibrary.Gateways.Behaviour.DetentionsGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Behaviour.NegativeGateway Negative()
        {
            return PASSExtractorLibrary.Gateways.Behaviour.NegativeGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Behaviour.PositiveGateway Positive()
        {
            return PASSExtractorLibrary.Gateways.Behaviour.PositiveGateway.Instance(this.controller);
        }
    }
}
