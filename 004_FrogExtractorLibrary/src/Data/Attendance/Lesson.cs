/*
 * Records the attendance mark one student got for one timetabled lesson instance, keyed by string
 * ids; the mark is a single character and stays '#' until one is set.
 */
using System;

namespace FrogExtractorLibrary.Data.Attendance
{
    public class Lesson
    {
        private String id = String.Empty;
        private String studentId = String.Empty;
        private String timetableInstanceId = String.Empty;
        private char mark = '#';

        public Lesson()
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

        public String TimetableInstanceId
        {
            get { return timetableInstanceId; }
            set { timetableInstanceId = value; }
        }

        public char Mark
        {
            get { return mark; }
            set { mark = value; }
        }
    }
}
