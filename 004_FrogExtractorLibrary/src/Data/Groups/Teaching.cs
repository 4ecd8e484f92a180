/*
 * A teaching group that adds a subject id and a list of teacher ids; the list starts empty and is
 * handed out by reference, so it can be changed in place.
 */
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data.Groups
{
    public class Teaching : Group
    {
        private List<String> teacherIds = new List<string>();
        private String subjectId = String.Empty;

        public Teaching() : base()
        {
        }

        public List<String> TeacherIds
        {
            get { return teacherIds; }
            set { teacherIds = value; }
        }

        public String SubjectId
        {
            get { return subjectId; }
            set { subjectId = value; }
        }
    }
}
