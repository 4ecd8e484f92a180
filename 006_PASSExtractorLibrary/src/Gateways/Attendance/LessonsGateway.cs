/*
 * Provides lesson attendance in two modes, by date range and latest, as one shared instance
 * created on the first Instance call. _HasByDates and _HasLatest both return false, so neither
 * mode is offered for any school.
 */
using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Attendance
{
    public class LessonsGateway : FrogExtractorLibrary.Gateways.Attendance.LessonsGateway
    {
        private static LessonsGateway instance;
        private Controller controller;

        private LessonsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Only the first call's controller is kept. Every later call returns that same object.
        /// </summary>
        public static LessonsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new LessonsGateway(controller);
            }

            return instance;
        }

        protected override bool _HasByDates()
        {
            return false;
        }

        /// <summary>
        /// Fixed at false. Neither check depends on the school or on the dates requested.
        /// </summary>
        protected override bool _HasLatest()
        {
            return false;
        }

        protected override List<FrogExtractorLibrary.Data.Attendance.Lesson> _ExtractByDates(FrogExtractorLibrary.Settings.School school, DateTime from, DateTime to)
        {
            throw new NotImplementedException();
        }

        protected override List<FrogExtractorLibrary.Data.Attendance.Lesson> _ExtractLatest(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
