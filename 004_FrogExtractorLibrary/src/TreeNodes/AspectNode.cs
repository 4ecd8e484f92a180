/*
 * Wraps one Aspect together with the ResultNode children beneath it in the node tree.
 */
using FrogExtractorLibrary.Data.Assessment;
using System.Collections.Generic;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// AspectNode
    /// </summary>
    public class AspectNode
    {
        public AspectNode(Aspect aspect) : this()
        {
            Aspect = aspect;
        }
        /// <summary>
        /// The public constructor chains here, so ResultNodes starts as a new empty list, never
        /// null, until a caller replaces it through the setter.
        /// </summary>
        private AspectNode()
        {
            ResultNodes = new List<ResultNode>();
        }

        /// <summary>
        /// Aspect
        /// </summary>
        public Aspect Aspect
        {
            get; set;
        }

        /// <summary>
        /// ResultNodes
        /// </summary>
        public List<ResultNode> ResultNodes
        {
            get;
            set;
        }
    }
}
