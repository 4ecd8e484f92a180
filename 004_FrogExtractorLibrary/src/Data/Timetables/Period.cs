/*
 * Stores one period's name, two further string ids and two integers as plain get/set properties.
 * The ids are kept as plain strings, not object references, so nothing here checks that they match
 * any other record.
 */
namespace FrogExtractorLibrary.Data.Timetables
{
    /// <summary>
    /// A period of a timetable day.
    /// </summary>
    public class Period
    {
        private string id = string.Empty;
        private string name = string.Empty;
        /// <summary>
        /// These id fields start empty, so a period created without them holds empty ids rather
        /// than null.
        /// </summary>
        private string dayId = string.Empty;
        private string modelId = string.Empty;
        /// <summary>
        /// Both integers default to 0 and are set independently. Nothing here keeps them equal,
        /// unique or in order.
        /// </summary>
        private int order;
        private int number;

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

        public string DayId
        {
            get { return dayId; }
            set { dayId = value; }
        }

        public string ModelId
        {
            get { return modelId; }
            set { modelId = value; }
        }

        public int Order
        {
            get { return order; }
            set { order = value; }
        }

        public int Number
        {
            get { return number; }
            set { number = value; }
        }
    }
}
