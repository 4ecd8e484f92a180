/*
 * Provides attendance codes in two kinds, registration codes and lesson codes, as one shared
 * instance created on the first Instance call. Both _HasRegistration and _HasLesson return false,
 * so neither kind of code is reported as available for any school.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Attendance
{
    public class CodesGateway : FrogExtractorLibrary.Gateways.Attendance.CodesGateway
    {
        private static CodesGateway instance;
        private Controller controller;

        private CodesGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Later calls return the first instance and ignore their controller argument.
        /// </summary>
        public static CodesGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new CodesGateway(controller);
            }

            return instance;
        }

        protected override bool _HasRegistration()
        {
            return false;
        }

        /// <summary>
        /// Fixed at false, matching the registration-code check.
        /// </summary>
        protected override bool _HasLesson()
        {
            return false;
        }

        protected override List<FrogExtractorLibrary.Data.Attendance.Code> _ExtractRegistration(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }

        protected override List<FrogExtractorLibrary.Data.Attendance.Code> _ExtractLesson(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
