/*
 * Travel modes; Unknown is last, so the default value is Car.
 */
namespace FrogExtractorLibrary.Data.Users
{
    public enum ModeOfTravel
    {
        Car,
        Bus,
        Walking,
        LondonUnderground,
        Train,
        Cycle,
        Other,
        Unknown
    }
}
