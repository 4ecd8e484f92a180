/*
 * Records one student's registration mark for a morning or afternoon session on a given date.
 */
using System;

namespace FrogExtractorLibrary.Data.Attendance
{
    public class Registration
    {
        private String id = String.Empty;
        private String studentId = String.Empty;
        /// <summary>
        /// '#' stands until a mark is set, as in Code and Lesson.
        /// </summary>
        private char mark = '#';
        /// <summary>
        /// AMPM starts at Unknown and Date at null, so an unfilled record can be told apart from a
        /// real session.
        /// </summary>
        private AMPM ampm = AMPM.Unknown;
        private DateTime? date;

        public Registration()
        {
        }

        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        public String StudentId
        {
            get { return studentId; }
            set { studentId = value; }
        }

        public char Mark
        {
            get { return mark; }
            set { mark = value; }
        }

        public AMPM AMPM
        {
            get { return ampm; }
            set { ampm = value; }
        }

        public DateTime? Date
        {
            get { return date; }
            set { date = value; }
        }
    }
}
