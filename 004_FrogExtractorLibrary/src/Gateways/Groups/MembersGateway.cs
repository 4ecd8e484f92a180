/*
 * Abstract provider with one method for each membership gateway in the Members namespace:
 * Teaching, Registration, House, Other and Year. Subclasses decide which concrete gateway each
 * method returns.
 */
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Groups
{
    public abstract class MembersGateway
    {
        public abstract Members.TeachingGateway Teaching();
        public abstract Members.RegistrationGateway Registration();
        public abstract Members.HouseGateway House();
        public abstract Members.OtherGateway Other();
        public abstract Members.YearGateway Year();
    }
}
