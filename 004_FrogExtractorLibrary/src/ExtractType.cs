/*
 * Extract kinds; Throw is first and is therefore the default value.
 */
namespace FrogExtractorLibrary
{
    public enum ExtractType
    {
        Throw,
        Behaviour,
        Assessment,
        Attendance_Reg,
        Attendance_Lesson,
        Documents,
        Photos_Staff,
        Photos_Student,
        Exception
    }
}
