/*
 * Subtype of Group that adds nothing beyond a constructor calling base.
 */
namespace FrogExtractorLibrary.Data.Groups
{
    public class Other : Group
    {
        public Other() : base()
        {
        }
    }
}
