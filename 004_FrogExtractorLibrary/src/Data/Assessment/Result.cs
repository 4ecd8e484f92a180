/*
 * Holds one assessment result for a student and an aspect: the grade, label, value, description,
 * date and result set it belongs to, all kept as plain settable fields.
 */
using System;

namespace FrogExtractorLibrary.Data.Assessment
{
    public class Result
    {
        private String id = String.Empty;
        private String studentId = String.Empty;
        private String aspectId = String.Empty;
        private String grade_id = String.Empty;
        private String label = String.Empty;
        private String val = String.Empty;
        private String description = String.Empty;
        /// <summary>
        /// Null means no date was set; the other fields start as empty strings rather than null.
        /// </summary>
        private DateTime? date;
        private String resultSetId = String.Empty;

        public Result()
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

        public String AspectId
        {
            get { return aspectId; }
            set { aspectId = value; }
        }

        public String GradeId
        {
            get { return grade_id; }
            set { grade_id = value; }
        }

        public String Label
        {
            get { return label; }
            set { label = value; }
        }

        /// <summary>
        /// The value is kept as text in the val field, not as a number, so any numeric use needs
        /// parsing by the caller.
        /// </summary>
        public String Value
        {
            get { return val; }
            set { val = value; }
        }

        public String Description
        {
            get { return description; }
            set { description = value; }
        }

        public DateTime? Date
        {
            get { return date; }
            set { date = value; }
        }

        public String ResultSetId
        {
            get { return resultSetId; }
            set { resultSetId = value; }
        }
    }
}
