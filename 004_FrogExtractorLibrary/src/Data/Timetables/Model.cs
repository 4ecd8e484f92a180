/*
 * Holds a private id, a name, and start and end dates; the dates start at DateTime.MinValue.
 */
using System;

namespace FrogExtractorLibrary.Data.Timetables
{
    public class Model
    {
        private String id = String.Empty;
        private String name = String.Empty;
        private DateTime start_date = DateTime.MinValue;
        private DateTime end_date = DateTime.MinValue;

        public Model()
        {
        }
    }
}
