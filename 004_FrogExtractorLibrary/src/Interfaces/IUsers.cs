/*
 * Exposes the student and staff gateways; both return concrete gateway classes rather than the
 * IStudents or IStaff interfaces.
 */
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Gateways.Users;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Interfaces
{
    public interface IUsers
    {
        #region Methods (2) 

        // Public Methods (2) 

        FrogExtractorLibrary.Gateways.Users.StudentsGateway Students();
        FrogExtractorLibrary.Gateways.Users.StaffGateway Staff();

        #endregion Methods 
    }
}
