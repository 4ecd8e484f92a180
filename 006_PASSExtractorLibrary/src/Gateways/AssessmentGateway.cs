/*
 * Groups the five PASS assessment sub-gateways under one object. It holds no data itself; each
 * accessor returns the matching sub-gateway's single instance, built with the controller captured
 * when this gateway was first created.
 */
using FrogExtractorLibrary.Gateways;
using PASSExtractorLibrary.Gateways.Assessment;

namespace PASSExtractorLibrary.Gateways
{
    public class AssessmentGateway : FrogExtractorLibrary.Gateways.AssessmentGateway
    {
        /// <summary>
        /// Static, so once created this one gateway is shared by all callers.
        /// </summary>
        private static AssessmentGateway instance;
        private Controller controller;

        private AssessmentGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// The controller argument matters only on the first call; later calls return the stored
        /// gateway and ignore it.
        /// </summary>
        public static AssessmentGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new AssessmentGateway(controller);
            }

            return instance;
        }

        public override FrogExtractorLibrary.Gateways.Assessment.AspectsGateway Aspects()
        {
            return PASSExtractorLibrary.Gateways.Assessment.AspectsGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Assessment.GroupsGateway Groups()
        {
            return PASSExtractorLibrary.Gateways.Assessment.GroupsGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Assessment.ResultsGateway Results()
        {
            return PASSExtractorLibrary.Gateways.Assessment.ResultsGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Assessment.ResultsetsGateway Resultsets()
        {
            return PASSExtractorLibrary.Gateways.Assessment.ResultsetsGateway.Instance(this.controller);
        }

        /// <summary>
        /// This assessment documents gateway is a different type from the top-level
        /// DocumentsGateway that Controller.Documents returns.
        /// </summary>
        public override FrogExtractorLibrary.Gateways.Assessment.DocumentsGateway Documents()
        {
            return PASSExtractorLibrary.Gateways.Assessment.DocumentsGateway.Instance(this.controller);
        }
    }
}
