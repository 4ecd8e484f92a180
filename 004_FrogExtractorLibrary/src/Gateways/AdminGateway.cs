/*
 * Abstract root whose subclass returns the academic years sub-gateway.
 */
using FrogExtractorLibrary.Gateways.Admin;

namespace FrogExtractorLibrary.Gateways
{
    public abstract class AdminGateway
    {
        public abstract AcademicYearsGateway AcademicYears();
    }
}
