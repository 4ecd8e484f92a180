/*
 * Routes admin requests to the PASS academic-years gateway, handing it the controller this single
 * instance was created with.
 */
using FrogExtractorLibrary.Gateways;
using PASSExtractorLibrary.Gateways.Admin;

namespace PASSExtractorLibrary.Gateways
{
    class AdminGateway : FrogExtractorLibrary.Gateways.AdminGateway
    {
        private static AdminGateway instance;
        private Controller controller;

        private AdminGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static AdminGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new AdminGateway(controller);
            }

            return instance;
        }

        /// <summary>
        /// Passes the stored controller, so the academic-years gateway gets the one given on the
        /// first Instance call.
        /// </summary>
        public override FrogExtractorLibrary.Gateways.Admin.AcademicYearsGateway AcademicYears()
        {
            return PASSExtractorLibrary.Gateways.Admin.AcademicYearsGateway.Instance(this.controller);
        }
        
    }
}
