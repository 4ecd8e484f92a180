/*
 * Ties one student to one result for one aspect, with all three held as string ids that start
 * empty; nothing here checks that they refer to existing records.
 */
using System;

namespace FrogExtractorLibrary.Data.Assessment
{
    public class MarkSheetEntry
    {
        private String aspectId = String.Empty;
        private String studentId = String.Empty;
        private String resultId = String.Empty;

        public MarkSheetEntry()
        {
        }

        public String AspectId
        {
            get { return aspectId; }
            set { aspectId = value; }
        }
        
        public String StudentId
        {
            get { return studentId; }
            set { studentId = value; }
        }

        public String ResultId
        {
            get { return resultId; }
            set { resultId = value; }
        }
    }
}
