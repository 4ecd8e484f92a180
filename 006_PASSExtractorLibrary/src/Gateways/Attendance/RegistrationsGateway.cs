/*
 * Provides registration attendance in three modes, as one shared instance created on the first
 * Instance call: by date range, latest, and a summary. _HasByDates, _HasLatest and _HasSummary all
 * return false, so none of the three is reported as available for any school. The summary mode
 * returns Summary records rather than Registration records.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Attendance
{
    public class RegistrationsGateway : FrogExtractorLibrary.Gateways.Attendance.RegistrationsGateway
    {
        private static RegistrationsGateway instance;
        private Controller controller;

        private RegistrationsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Later calls return the first instance and ignore their controller argument.
        /// </summary>
        public static RegistrationsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new RegistrationsGateway(controller);
            }

            return instance;
        }

        protected override bool _HasByDates()
        {
            return false;
        }

        protected override bool _HasLatest()
        {
            return false;
        }

        /// <summary>
        /// Fixed at false, like the other two checks. None of them reads the controller or the
        /// school.
        /// </summary>
        protected override bool _HasSummary()
        {
            return false;
        }

        protected override List<FrogExtractorLibrary.Data.Attendance.Registration> _ExtractByDates(FrogExtractorLibrary.Settings.School school, DateTime from, DateTime to)
        {
            throw new NotImplementedException();
        }

        protected override List<FrogExtractorLibrary.Data.Attendance.Registration> _ExtractLatest(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }

        protected override List<FrogExtractorLibrary.Data.Attendance.Summary> _ExtractSummary(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
