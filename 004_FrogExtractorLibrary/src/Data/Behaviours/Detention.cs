/*
 * Holds one detention: where and when it runs, the id of the staff member in charge and the ids of
 * the students attending.
 */
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data.Behaviours
{
    public class Detention
    {
        private String id = String.Empty;
        private String location = String.Empty;
        /// <summary>
        /// Date, StartTime and EndTime are non-nullable, so each reads DateTime.MinValue until set;
        /// nothing here ties the start and end times to Date.
        /// </summary>
        private DateTime date;
        private String staffId = String.Empty;
        /// <summary>
        /// Starts empty. The getter returns this same list, so students can be added in place,
        /// while the setter swaps the whole list.
        /// </summary>
        private List<String> studentIds = new List<string>();
        private DateTime startTime;
        private DateTime endTime;

        public Detention()
        {
        }

        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        public String Location
        {
            get { return location; }
            set { location = value; }
        }

        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }

        public String StaffId
        {
            get { return staffId; }
            set { staffId = value; }
        }

        public List<String> StudentIds
        {
            get { return studentIds; }
            set { studentIds = value; }
        }

        public DateTime StartTime
        {
            get { return startTime; }
            set { startTime = value; }
        }

        public DateTime EndTime
        {
            get { return endTime; }
            set { endTime = value; }
        }
    }
}
