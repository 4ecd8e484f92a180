using System;

namespace FrogExtractorLibrary.Data.Behaviours
{
    /// <summary>
    /// Negative behaviour record adding where and when it happened, its outcome and status.
    /// </summary>
    public class Negative : Behaviour
    {
        public Negative()
        {
        }

        public String Location { get; set; }
        public String Time { get; set; }
        public String Outcome { get; set; }
        public String Status { get; set; }
    }
}
