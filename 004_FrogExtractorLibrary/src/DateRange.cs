/*
 * Holds a from/to pair of DateTimes that the constructors require to be strictly increasing, and
 * parses such a pair from text holding two dates.
 */
using System;

namespace FrogExtractorLibrary {

    public class DateRange
    {

        /// <summary>
        /// Spans the whole DateTime range.
        /// </summary>
        public DateRange() : this(DateTime.MinValue, DateTime.MaxValue) {}

        public DateRange(long fromTicks, long toTicks) : this(new DateTime(fromTicks), new DateTime(toTicks))
        {

        }

        public DateRange(DateTime fromDate, DateTime toDate)
        {
            // Equal dates are rejected too, so a range built here has positive length.
            if (fromDate >= toDate)
            {
                throw new Exception("fromDate must be before toDate.");
            }

            this.FromDate = fromDate;
            this.ToDate = toDate;
        }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public static DateRange Parse(string input)
        {
            // Splits on single spaces, so extra spaces produce empty parts and the count check
            // fails. Each part is parsed with the current culture.
            string[] dates = input.Split(new char[] {' '});

            if (dates.Length == 2)
            {
                return new DateRange(DateTime.Parse(dates[0]), DateTime.Parse(dates[1]));
            }

            throw new Exception("Please provide two dates seperated by a space.");
        }

    }

}
