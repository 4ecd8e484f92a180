/*
 * Groups the three PASS attendance sub-gateways, returning each one's single instance built with
 * the controller this gateway stored when first created.
 */
using FrogExtractorLibrary.Gateways;
using PASSExtractorLibrary.Gateways.Attendance;

namespace PASSExtractorLibrary.Gateways
{
    public class AttendanceGateway : FrogExtractorLibrary.Gateways.AttendanceGateway
    {
        private static AttendanceGateway instance;
        private Controller controller;

        private AttendanceGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Later calls ignore the controller argument and return the gateway created by the first
        /// call.
        /// </summary>
        public static AttendanceGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new AttendanceGateway(controller);
            }

            return instance;
        }

        /// <summary>
        /// Each sub-gateway is given the stored controller, so all attendance gateways share the
        /// same one.
        /// </summary>
        public override FrogExtractorLibrary.Gateways.Attendance.CodesGateway Codes()
        {
            return PASSExtractorLibrary.Gateways.Attendance.CodesGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Attendance.LessonsGateway Lessons()
        {
            return PASSExtractorLibrary.Gateways.Attendance.LessonsGateway.Instance(this.controller);
        }

        public override FrogExtractorLibrary.Gateways.Attendance.RegistrationsGateway Registrations()
        {
            return PASSExtractorLibrary.Gateways.Attendance.RegistrationsGateway.Instance(this.controller);
        }
    }
}
