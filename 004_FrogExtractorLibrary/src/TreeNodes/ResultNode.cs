/*
 * Wraps one assessment Result and can link to a StudentNode. The constructor sets only the result,
 * so StudentNode stays null until it is assigned.
 */
using FrogExtractorLibrary.Data.Assessment;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// ResultNode
    /// </summary>
    public class ResultNode
    {
        public ResultNode(Result result)
        {
            Result = result;
        }

        /// <summary>
        /// Result
        /// </summary>
        public Result Result
        {
            get;
            set;
        }

        /// <summary>
        /// StudentNode
        /// </summary>
        public StudentNode StudentNode
        {
            get;
            set;
        }
    }
}
