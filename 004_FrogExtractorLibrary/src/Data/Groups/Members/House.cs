/*
 * Subtype of Member that adds nothing beyond a constructor calling base.
 */
namespace FrogExtractorLibrary.Data.Groups.Members
{
    public class House : Member
    {
        public House() : base()
        {
        }
    }
}
