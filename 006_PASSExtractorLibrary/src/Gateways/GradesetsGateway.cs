/*
 * Gradesets gateway for PASS that reports no gradeset data of its own, because _Has returns false,
 * yet still hands out the grades and history sub-gateways, each built with the controller stored
 * on first creation.
 */
using FrogExtractorLibrary.Gateways;
using PASSExtractorLibrary.Gateways.Gradesets;
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways
{
    public class GradesetsGateway : FrogExtractorLibrary.Gateways.GradesetsGateway
    {
        private static GradesetsGateway instance;
        private Controller controller;

        private GradesetsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Only the first call's controller is kept; the cached gateway is returned after that.
        /// </summary>
        public static GradesetsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new GradesetsGateway(controller);
            }

            return instance;
        }

        /// <summary>
        /// Grades and History are handed out even though this gateway's own _Has is false.
        /// </summary>
        public override FrogExtractorLibrary.Gateways.Gradesets.GradesGateway Grades()
        {
            return PASSExtractorLibrary.Gateways.Gradesets.GradesGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Gradesets.HistoryGateway History()
        {
            return PASSExtractorLibrary.Gateways.Gradesets.HistoryGateway.Instance(this.controller);
        }

        protected override bool _Has()
        {
            return false;
        }

        protected override List<FrogExtractorLibrary.Data.Gradeset> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
