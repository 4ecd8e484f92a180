/*
 * A registration group with its own list of teacher ids and a Name that prefixes short names.
 */
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data.Groups
{
    public class Registration : Group
    {
        private List<String> teacherIds = new List<string>();

        public Registration() : base()
        {
        }

        /// <summary>
        /// Declared new, so it hides rather than overrides the base Name, and setting Name through
        /// a Group reference skips the prefix. Example: "7B" becomes "Reg 7B", while "7B2" is kept
        /// as given. The value must not be null.
        /// </summary>
        public new String Name
        {
            get { return name; }
            set
            {
                if (value.Length < 3)
                {
                    name = "Reg " + value;
                }
                else
                {
                    name = value;
                }
            }
        }

        public List<String> TeacherIds
        {
            get { return teacherIds; }
            set { teacherIds = value; }
        }
    }
}
