/*
 * Extends Behaviour with an award name and an optional award date; a null DateOfAward means no
 * date was set.
 */
using System;

namespace FrogExtractorLibrary.Data.Behaviours
{
    public class Positive : Behaviour
    {
        private DateTime? dateOfAward;
        private String award = String.Empty;

        public Positive()
        {
        }

        public DateTime? DateOfAward
        {
            get { return dateOfAward; }
            set { dateOfAward = value; }
        }

        public String Award
        {
            get { return award; }
            set { award = value; }
        }
    }
}
