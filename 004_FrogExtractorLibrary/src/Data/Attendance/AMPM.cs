/*
 * Session half of a mark: AM, PM, or Unknown.
 */
namespace FrogExtractorLibrary.Data.Attendance
{
    public enum AMPM
    {
        AM,
        PM,
        Unknown
    }
}
