/*
 * Holds the parts of one address as ten independent string properties, each a plain get/set over
 * its own backing field. Nothing here validates, formats or links the parts, so callers can fill
 * and read them in any order.
 */
namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// A postal address.
    /// </summary>
    public class Address
    {
        /// <summary>
        /// Every backing field starts as an empty string, so a newly created address reads as empty
        /// text rather than null. The setters store whatever they are given, null included, so that
        /// only holds until a property is set.
        /// </summary>
        private string id = string.Empty;
        private string apartment = string.Empty;
        private string houseName = string.Empty;
        private string houseNumber = string.Empty;
        private string street = string.Empty;
        private string district = string.Empty;
        private string town = string.Empty;
        private string county = string.Empty;
        private string country = string.Empty;
        private string postCode = string.Empty;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Apartment
        {
            get { return apartment; }
            set { apartment = value; }
        }

        public string HouseName
        {
            get { return houseName; }
            set { houseName = value; }
        }

        public string HouseNumber
        {
            get { return houseNumber; }
            set { houseNumber = value; }
        }

        public string Street
        {
            get { return street; }
            set { street = value; }
        }

        public string District
        {
            get { return district; }
            set { district = value; }
        }

        public string Town
        {
            get { return town; }
            set { town = value; }
        }

        public string County
        {
            get { return county; }
            set { county = value; }
        }

        public string Country
        {
            get { return country; }
            set { country = value; }
        }

        public string PostCode
        {
            get { return postCode; }
            set { postCode = value; }
        }
    }
}
