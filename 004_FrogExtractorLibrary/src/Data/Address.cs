namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// A postal address.
    /// </summary>
    public class Address
    {
        public string Id { get; set; }
        public string Apartment { get; set; }
        public string HouseName { get; set; }
        public string HouseNumber { get; set; }
        public string Street { get; set; }
        public string District { get; set; }
        public string Town { get; set; }
        public string County { get; set; }
        public string Country { get; set; }
        public string PostCode { get; set; }
    }
}
