/*
 * Declares an empty type whose only member is a parameterless constructor.
 */
namespace FrogExtractorLibrary.Data.Behaviours
{
    public class ReportCard
    {
        public ReportCard()
        {
        }
    }
}
