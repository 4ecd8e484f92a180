/*
 * Specializes UserNode for a Parent by storing it in the base User property and adding a list of
 * StudentNode children that starts empty.
 */
using FrogExtractorLibrary.Data.Users;
using System.Collections.Generic;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// ParentNode
    /// </summary>
    public class ParentNode : UserNode
    {
        public ParentNode(Parent parent) : base(parent)
        {
            StudentNodes = new List<StudentNode>();
        }
        /// <summary>
        /// Passes null, so User starts null and Parent returns null until set.
        /// </summary>
        private ParentNode() : this(null)
        {
        }

        /// <summary>
        /// Parent
        /// </summary>
        public Parent Parent
        {
            // The cast throws InvalidCastException if User was set through the base to a user that
            // is not a Parent.
            get { return (Parent)User; }                            // cast the base
            set { User = value; }
        }

        /// <summary>
        /// StudentNodes
        /// </summary>
        public List<StudentNode> StudentNodes
        {
            get;
            set;
        }
    }
}
