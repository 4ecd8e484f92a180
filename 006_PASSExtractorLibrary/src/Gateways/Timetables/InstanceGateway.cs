/*
 * Expands the weekly timetable into dated lesson slots for the academic year. _Extract reads the
 * term dates for the year and the whole timetable once. For each term half whose start and end are
 * both set, it calls ParsePeriods, which walks every day in that range and calls ParseInstance.
 * ParseInstance adds one Instance per timetable row whose day name matches that date's weekday,
 * with times taken from PERIOD_TIME. All three share one instances list that only grows, so
 * overlapping term halves produce repeated entries.
 */
using FrogExtractorLibrary;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using PASSExtractorLibrary;
using System.Data;
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Gateways.Timetables
{
    public class InstanceGateway : FrogExtractorLibrary.Gateways.Timetables.InstanceGateway
    {
        private static InstanceGateway instance;
        private Controller controller;

        private InstanceGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Returns the single shared gateway, creating it with the first controller given.
        /// </summary>
        public static InstanceGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new InstanceGateway(controller);
            }
            return instance;
        }

        protected override bool _Has()
        {
            return true;
        }

        protected override List<FrogExtractorLibrary.Data.Timetables.Instance> _Extract(School school)
        {
            List<FrogExtractorLibrary.Data.Timetables.Instance> instances = new List<FrogExtractorLibrary.Data.Timetables.Instance>();
            // Holds one row per term-dates record for the year. If several rows match, each is
            // expanded in turn into the same list.
            DataTable dataTerms = ClientFactory.Instance().Build(school).RunSQL("SELECT * FROM " + school.CustomSettings["schoolcode"] + "_TERM_DATES WHERE Academic_Year = @academicyear;");
            DataTable dataPeriods = new DataTable();
            // The timetable is read without an academic year filter and reused for every day, so
            // each date is compared against every period row.
            dataPeriods = ClientFactory.Instance().Build(school).RunSQL("SELECT DISTINCT TIME_TABLE, DESCRIPTION, PERIOD_NUM, DAY_NUMBER, Day_Name, PERIOD_TIME FROM " + school.CustomSettings["schoolcode"] + "_AC_TIMETABLE;");
            foreach (DataRow r in dataTerms.Rows)
            {
                // Term 1 - First Half
                if (r["TERM_1_FIRST_HALF_START"] != DBNull.Value && r["TERM_1_FIRST_HALF_END"] != DBNull.Value)
                {
                    // A term half is skipped if either date is null. The casts require these
                    // columns to hold DateTime values.
                    ParsePeriods(dataPeriods, (DateTime)r["TERM_1_FIRST_HALF_START"], (DateTime)r["TERM_1_FIRST_HALF_END"], ref instances);
                }
                // Term 1 - Second Half
                if (r["TERM_1_SECOND_HALF_START"] != DBNull.Value && r["TERM_1_SECOND_HALF_END"] != DBNull.Value)
                {
                    ParsePeriods(dataPeriods, (DateTime)r["TERM_1_SECOND_HALF_START"], (DateTime)r["TERM_1_SECOND_HALF_END"], ref instances);
                }
                // Term 2 - First Half
                if (r["TERM_2_FIRST_HALF_START"] != DBNull.Value && r["TERM_2_FIRST_HALF_END"] != DBNull.Value)
                {
                    ParsePeriods(dataPeriods, (DateTime)r["TERM_2_FIRST_HALF_START"], (DateTime)r["TERM_2_FIRST_HALF_END"], ref instances);
                }
                // Term 2 - Second Half
                if (r["TERM_2_SECOND_HALF_START"] != DBNull.Value && r["TERM_2_SECOND_HALF_END"] != DBNull.Value)
                {
                    ParsePeriods(dataPeriods, (DateTime)r["TERM_2_SECOND_HALF_START"], (DateTime)r["TERM_2_SECOND_HALF_END"], ref instances);
                }
                // Term 3 - First Half
                if (r["TERM_3_FIRST_HALF_START"] != DBNull.Value && r["TERM_3_FIRST_HALF_END"] != DBNull.Value)
                {
                    ParsePeriods(dataPeriods, (DateTime)r["TERM_3_FIRST_HALF_START"], (DateTime)r["TERM_3_FIRST_HALF_END"], ref instances);
                }
                // Term 3 - Second Half
                if (r["TERM_3_SECOND_HALF_START"] != DBNull.Value && r["TERM_3_SECOND_HALF_END"] != DBNull.Value)
                {
                    ParsePeriods(dataPeriods, (DateTime)r["TERM_3_SECOND_HALF_START"], (DateTime)r["TERM_3_SECOND_HALF_END"], ref instances);
                }
                // Term 4 - First Half
                if (r["TERM_4_FIRST_HALF_START"] != DBNull.Value && r["TERM_4_FIRST_HALF_END"] != DBNull.Value)
                {
                    ParsePeriods(dataPeriods, (DateTime)r["TERM_4_FIRST_HALF_START"], (DateTime)r["TERM_4_FIRST_HALF_END"], ref instances);
                }
                // Term 4 - Second Half
                if (r["TERM_4_SECOND_HALF_START"] != DBNull.Value && r["TERM_4_SECOND_HALF_END"] != DBNull.Value)
                {
                    ParsePeriods(dataPeriods, (DateTime)r["TERM_4_SECOND_HALF_START"], (DateTime)r["TERM_4_SECOND_HALF_END"], ref instances);
                }
                // Term 5 - First Half
                if (r["TERM_5_FIRST_HALF_START"] != DBNull.Value && r["TERM_5_FIRST_HALF_END"] != DBNull.Value)
                {
                    ParsePeriods(dataPeriods, (DateTime)r["TERM_5_FIRST_HALF_START"], (DateTime)r["TERM_5_FIRST_HALF_END"], ref instances);
                }
                // Term 5 - Second Half
                if (r["TERM_5_SECOND_HALF_START"] != DBNull.Value && r["TERM_5_SECOND_HALF_END"] != DBNull.Value)
                {
                    ParsePeriods(dataPeriods, (DateTime)r["TERM_5_SECOND_HALF_START"], (DateTime)r["TERM_5_SECOND_HALF_END"], ref instances);
                }
                // Term 6 - First Half
                if (r["TERM_6_FIRST_HALF_START"] != DBNull.Value && r["TERM_6_FIRST_HALF_END"] != DBNull.Value)
                {
                    ParsePeriods(dataPeriods, (DateTime)r["TERM_6_FIRST_HALF_START"], (DateTime)r["TERM_6_FIRST_HALF_END"], ref instances);
                }
                // Term 6 - Second Half 
                if (r["TERM_6_SECOND_HALF_START"] != DBNull.Value && r["TERM_6_SECOND_HALF_END"] != DBNull.Value)
                {
                    ParsePeriods(dataPeriods, (DateTime)r["TERM_6_SECOND_HALF_START"], (DateTime)r["TERM_6_SECOND_HALF_END"], ref instances);
                }
            }
            return instances;
        }

        /// <summary>
        /// Calls ParseInstance for each day from start to end inclusive, one day at a time. A half
        /// running Monday to Wednesday gives three days, and an end before the start gives none.
        /// Any time of day on start carries into every day and is added to the period times.
        /// </summary>
        public void ParsePeriods(DataTable dataPeriods, DateTime start, DateTime end, ref List<FrogExtractorLibrary.Data.Timetables.Instance> instances)
        {
            for (DateTime dt = start; dt <= end; dt = dt.AddDays(1))
            {
                ParseInstance(dataPeriods, dt, ref instances);
            }
        }

        public void ParseInstance(DataTable dataPeriods, DateTime day, ref List<FrogExtractorLibrary.Data.Timetables.Instance> instances)
        {
            FrogExtractorLibrary.Data.Timetables.Instance instance = null;
            string[] timeArray = null;
            string[] startTimeArray = null;
            string[] endTimeArray = null;
            // Abbreviated day names come from the current culture, indexed by DayOfWeek, where
            // Sunday is 0.
            string[] daysArray = CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames;
            string dayName = string.Empty;
            foreach (DataRow row in dataPeriods.Rows)
            {
                // Keeps only the letters, lowercased: a Day_Name of 'Mon.' becomes 'mon', and
                // 'Monday 1' becomes 'monday'.
                dayName = new string((row["Day_Name"].ToString().ToLower().Where(Char.IsLetter).ToArray()));
                // A row matches if its cleaned name equals the English weekday enum name, such as
                // 'monday', or the culture's abbreviation, such as 'mon' under an English culture.
                // Matching is by name only, so every TIME_TABLE and DAY_NUMBER with that name
                // gives an instance on this date.
                if (dayName != day.DayOfWeek.ToString().ToLower())
                {
                    if (dayName != daysArray[(int)day.Date.DayOfWeek].ToLower())
                    {
                        continue;
                    }
                }
                // Expects "HH:MM:SS-HH:MM:SS"; other shapes, and a null PERIOD_TIME, are skipped
                // without error.
                timeArray = row["PERIOD_TIME"].ToString().Split('-');
                if (timeArray.Length == 2)
                {
                    // Seconds are split off but never read. Int32.Parse throws on a non-numeric
                    // hour or minute, which ends the whole extraction.
                    startTimeArray = timeArray[0].Split(':');
                    endTimeArray = timeArray[1].Split(':');
                    if (startTimeArray.Length == 3 && endTimeArray.Length == 3)
                    {
                        instance = new FrogExtractorLibrary.Data.Timetables.Instance();
                        // Uses the same TIME_TABLE#DAY_NUMBER#PERIOD_NUM key that the periods
                        // gateway takes as Id and lessons take as PeriodId.
                        instance.PeriodId = row["TIME_TABLE"].ToString() + "#" + row["DAY_NUMBER"].ToString() + "#" + row["PERIOD_NUM"].ToString();
                        instance.Start = day;
                        // Start and End are the day plus the parsed hours and minutes. For
                        // example, '09:00:00-09:50:00' gives 09:00 and 09:50 on that date.
                        instance.Start = instance.Start.Value.AddHours(Int32.Parse(startTimeArray[0])); // Hours
                        instance.Start = instance.Start.Value.AddMinutes(Int32.Parse(startTimeArray[1])); // Minutes
                        instance.End = day;
                        instance.End = instance.End.Value.AddHours(Int32.Parse(endTimeArray[0])); // Hours
                        instance.End = instance.End.Value.AddMinutes(Int32.Parse(endTimeArray[1])); // Minutes
                        // Appends start and end as seconds since the 1970 epoch, taken as-is with
                        // no time zone conversion. For period '1#3#2' at 09:00-09:50 one day after
                        // the epoch, the Id is '1#3#2#118800#121800'.
                        instance.Id = instance.PeriodId + "#" + instance.Start.Value.Subtract(new DateTime(1970, 1, 1)).TotalSeconds + "#" + instance.End.Value.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
                        instances.Add(instance);
                    }
                }
            }
        }
    }
}
