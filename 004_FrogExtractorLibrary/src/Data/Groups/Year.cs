/*
 * A year group whose Name setter turns a one-character name into a labelled one.
 */
using System;

namespace FrogExtractorLibrary.Data.Groups
{
    public class Year : Group
    {
        public Year() : base()
        {
        }

        /// <summary>
        /// Declared new, so it applies only through a Year reference. Example: "7" becomes "Year
        /// 7", while "10" is kept as given.
        /// </summary>
        public new String Name
        {
            get { return name; }
            set
            {
                if (value.Length >= 2)
                {
                    name = value;
                }
                else if (Int32.TryParse(value, out _))
                {
                    name = "Year " + value;
                }
                else if (value.Length < 2)
                {
                    name = "Year " + value;
                }
                else
                {
                    name = value;
                }
            }
        }
    }
}
