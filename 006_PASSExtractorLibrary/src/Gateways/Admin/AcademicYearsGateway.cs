/*
 * Supplies academic-year data through the shared admin gateway base, as one process-wide instance
 * reached through Instance. It reports no academic years: _Has is fixed at false, and _Extract
 * hands back a new, empty list.
 */
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Admin{
    public class AcademicYearsGateway : FrogExtractorLibrary.Gateways.Admin.AcademicYearsGateway
    {
        private static AcademicYearsGateway instance;
        private Controller controller;

        private AcademicYearsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Builds the instance on the first call. Later calls return that same object and ignore
        /// the controller they pass.
        /// </summary>
        public static AcademicYearsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new AcademicYearsGateway(controller);
            }

            return instance;
        }

        protected override bool _Has()
        {
            return false;
        }

        protected override List<FrogExtractorLibrary.Data.Admin.AcademicYear> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            List<FrogExtractorLibrary.Data.Admin.AcademicYear> academics = new List<FrogExtractorLibrary.Data.Admin.AcademicYear>();

            return academics;
        }
    }
}
