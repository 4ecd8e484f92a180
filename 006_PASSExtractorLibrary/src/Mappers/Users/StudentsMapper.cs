/*
 * Declares StudentsMapper in Mappers.Users, a class with no members.
 */
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Mappers.Users
{
    public class StudentsMapper
    {
    }
}
