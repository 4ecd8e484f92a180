/*
 * Wraps one attendance Summary so it can be attached to a UserNode through its SummaryNode
 * property.
 */
using FrogExtractorLibrary.Data.Attendance;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// SummaryNode
    /// </summary>
    public class SummaryNode
    {
        public SummaryNode(Summary summary)
        {
            Summary = summary;
        }

        /// <summary>
        /// Summary
        /// </summary>
        public Summary Summary
        {
            get;
            set;
        }
    }
}
