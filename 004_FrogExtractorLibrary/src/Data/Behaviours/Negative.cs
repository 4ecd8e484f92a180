/*
 * Extends the shared behaviour record with four more text values, each a plain get/set property
 * over its own field. The parameterless constructor adds nothing to the base constructor.
 */
using System;

namespace FrogExtractorLibrary.Data.Behaviours
{
    /// <summary>
    /// Negative behaviour record adding where and when it happened, its outcome and status.
    /// </summary>
    public class Negative : Behaviour
    {
        /// <summary>
        /// These fields start empty rather than null. The setters keep whatever is assigned, null
        /// included.
        /// </summary>
        private String location = String.Empty;
        private String time = String.Empty;
        private String outcome = String.Empty;
        private String status = String.Empty;

        public Negative()
        {
        }

        public String Location
        {
            get { return location; }
            set { location = value; }
        }

        public String Time
        {
            get { return time; }
            set { time = value; }
        }

        public String Outcome
        {
            get { return outcome; }
            set { outcome = value; }
        }

        public String Status
        {
            get { return status; }
            set { status = value; }
        }
    }
}
