namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// Base for a user's membership of a group.
    /// </summary>
    public abstract class Member
    {
        public Member()
        {
        }

        public string GroupId { get; set; }
        public string UserId { get; set; }
    }
}
