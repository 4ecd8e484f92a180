/*
 * Base node that holds a User plus optional PhotoNode and SummaryNode children. ParentNode and
 * StudentNode build on it and read User through typed casts. The constructor sets only User, so
 * PhotoNode and SummaryNode start null until assigned.
 */
using FrogExtractorLibrary.Data;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// UserNode
    /// </summary>
    public class UserNode
    {
        public UserNode(User user)
        {
            User = user;
        }

        /// <summary>
        /// User
        /// </summary>
        public User User
        {
            get;
            set;
        }

        /// <summary>
        /// PhotoNode
        /// </summary>
        public PhotoNode PhotoNode
        {
            get;
            set;
        }

        /// <summary>
        /// SummaryNode
        /// </summary>
        public SummaryNode SummaryNode
        {
            get;
            set;
        }
    }
}
