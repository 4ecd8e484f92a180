/*
 * Abstract root whose subclass returns the attendance codes, registrations and lessons
 * sub-gateways.
 */
using FrogExtractorLibrary.Gateways.Attendance;

namespace FrogExtractorLibrary.Gateways
{
    public abstract class AttendanceGateway
    {
        public abstract CodesGateway Codes();
        public abstract RegistrationsGateway Registrations();
        public abstract LessonsGateway Lessons();
    }
}
