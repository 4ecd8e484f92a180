/*
 * Holds one dated occurrence of a timetable period: its id, the id of the period it belongs to,
 * and optional start and end times, where null means not set. No ordering between Start and End is
 * enforced here.
 */
using System;

namespace FrogExtractorLibrary.Data.Timetables
{
    public class Instance
    {
        private String id = String.Empty;
        private String periodId = String.Empty;
        private DateTime? start;
        private DateTime? end;

        public Instance()
        {
        }

        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        public String PeriodId
        {
            get { return periodId; }
            set { periodId = value; }
        }

        public DateTime? Start
        {
            get { return start; }
            set { start = value; }
        }

        public DateTime? End
        {
            get { return end; }
            set { end = value; }
        }
    }
}
