/*
 * Wraps one Photo so it can be attached to a UserNode through its PhotoNode property.
 */
using FrogExtractorLibrary.Data.Users;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// PhotoNode
    /// </summary>
    public class PhotoNode
    {
        public PhotoNode(Photo photo)
        {
            Photo = photo;
        }

        /// <summary>
        /// Photo
        /// </summary>
        public Photo Photo
        {
            get;
            set;
        }
    }
}
