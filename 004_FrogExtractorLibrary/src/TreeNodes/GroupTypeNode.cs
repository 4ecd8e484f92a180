/*
 * Groups GroupNode children under a text Description. The private constructor, chained from the
 * public one, gives every node its own empty GroupNodes list rather than null.
 */
using System.Collections.Generic;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// GroupTypeNode
    /// </summary>
    public class GroupTypeNode
    {
        public GroupTypeNode(string description) : this()
        {
            Description = description;
        }

        private GroupTypeNode()
        {
            GroupNodes = new List<GroupNode>();
        }

        /// <summary>
        /// Description
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        /// <summary>
        /// GroupNodes
        /// </summary>
        public List<GroupNode> GroupNodes
        {
            get;
            set;
        }
    }
}
