/*
 * Wraps one gradeset History with the GradeNode children beneath it.
 */
using FrogExtractorLibrary.Data.Gradesets;
using System.Collections.Generic;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// HistoryNode
    /// </summary>
    public class HistoryNode
    {
        public HistoryNode(History history) : this()
        {
            History = history;
        }
        /// <summary>
        /// Runs before the public constructor body through the this() chain, so GradeNodes starts
        /// as a new empty list that callers can add to at once.
        /// </summary>
        private HistoryNode()
        {
            GradeNodes = new List<GradeNode>();
        }

        /// <summary>
        /// History
        /// </summary>
        public History History
        {
            get;
            set;
        }

        /// <summary>
        /// GradeNodes
        /// </summary>
        public List<GradeNode> GradeNodes
        {
            get;
            set;
        }
    }
}
