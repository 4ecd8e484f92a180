/*
 * Stores an id, a name and an integer position for one day as plain get/set properties.
 */
namespace FrogExtractorLibrary.Data.Timetables
{
    /// <summary>
    /// A day of the timetable cycle.
    /// </summary>
    public class Day
    {
        private string id = string.Empty;
        private string name = string.Empty;
        /// <summary>
        /// Order defaults to 0 until it is set. Nothing here keeps it unique or in any range.
        /// </summary>
        private int order;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public int Order
        {
            get { return order; }
            set { order = value; }
        }
    }
}
