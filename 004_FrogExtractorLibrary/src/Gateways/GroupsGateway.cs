/*
 * Abstract root whose subclass returns the six group sub-gateways: members, teaching,
 * registration, house, other and year.
 */
using FrogExtractorLibrary.Gateways.Groups;

namespace FrogExtractorLibrary.Gateways
{
    public abstract class GroupsGateway
    {
        public abstract MembersGateway Members();
        public abstract TeachingGateway Teaching();
        public abstract RegistrationGateway Registration();
        public abstract HouseGateway House();
        public abstract OtherGateway Other();
        public abstract YearGateway Year();
    }
}
