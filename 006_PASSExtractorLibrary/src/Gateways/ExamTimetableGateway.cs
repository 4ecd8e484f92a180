using System;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways
{
    /// <summary>
    /// Exam timetable gateway that always reports no data.
    /// </summary>
    public class ExamTimetableGateway : FrogExtractorLibrary.Gateways.ExamTimetableGateway
    {
        private static ExamTimetableGateway instance;
        private Controller controller;

        private ExamTimetableGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Only the controller passed on the first call is kept; later arguments are ignored.
        /// </summary>
        public static ExamTimetableGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new ExamTimetableGateway(controller);
            }

            return instance;
        }

        protected override bool _Has()
        {
            return false;
        }

        protected override List<FrogExtractorLibrary.Data.ExamTimetable> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            throw new NotImplementedException();
        }
    }
}
