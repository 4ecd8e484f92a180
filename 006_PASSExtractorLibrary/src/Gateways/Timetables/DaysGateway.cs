/*
 * Reads the distinct timetable days of a school from its schoolcode-prefixed _AC_TIMETABLE table
 * and turns each row into a Day model. Instance hands out one shared object per process: the first
 * call stores its controller, and every later call gets that same object back whatever controller
 * it passes. _Has always reports days as available. _Extract runs a single query per call and maps
 * the rows in the order they are returned.
 */
using FrogExtractorLibrary.Gateways.Timetables;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;
using System.Data;

namespace PASSExtractorLibrary.Gateways.Timetables
{
    /// <summary>
    /// An ExtractorLibrary Timetables.Days model gateway that uses the PASSExtractorLibrary logic
    /// </summary>
    public class DaysGateway : FrogExtractorLibrary.Gateways.Timetables.DaysGateway
    {
           private static DaysGateway instance;
            private Controller controller;
            private DaysGateway(Controller controller)
            {
                this.controller = controller;
            }

            /// <summary>
            /// Returns a singleton of the Timetables.DaysGateway class
            /// </summary>
            /// <param name="controller">
            /// A reference to the Controller class that will be used
            /// </param>
            /// <returns></returns>
            public static DaysGateway Instance(Controller controller)
            {
                if (instance == null)
                {
                    instance = new DaysGateway(controller);
                }
                return instance;
            }

            protected override bool _Has()
            {
                return true;
            }

            protected override List<FrogExtractorLibrary.Data.Timetables.Day> _Extract(School school)
            {
                List<FrogExtractorLibrary.Data.Timetables.Day> results = new List<FrogExtractorLibrary.Data.Timetables.Day>();
                FrogExtractorLibrary.Data.Timetables.Day result = null;

                DataTable data = ClientFactory.Instance().Build(school).RunSQL("SELECT DISTINCT TIME_TABLE, DAY_NUMBER, Day_Name FROM " + school.CustomSettings["schoolcode"] + "_AC_TIMETABLE;");

                foreach (DataRow row in data.Rows)
                {
                    result = new FrogExtractorLibrary.Data.Timetables.Day();

                    // The id joins timetable and day number with '#', so day 3 of timetable A
                    // becomes "A#3", and the same day number in two timetables stays distinct.
                    result.Id = row["TIME_TABLE"].ToString() + "#" + row["DAY_NUMBER"].ToString();
                    result.Name = row["Day_Name"].ToString();

                    int order = 0;
                    // A non-numeric DAY_NUMBER makes TryParse fail and leaves order at 0, so "3"
                    // gives 3 but "Mon" gives 0.
                    Int32.TryParse(row["DAY_NUMBER"].ToString(), out order);
                    result.Order = order;

                    results.Add(result);
                }


                return results;
            }
    }
}
