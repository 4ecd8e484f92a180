/*
 * Lists the timetable's distinct periods through a singleton whose _Extract runs one query. There
 * is one period per timetable, day number and period number, with its description. Each period
 * gets the composite Id used by lessons and instances, a DayId of TIME_TABLE#DAY_NUMBER, and an
 * order.
 */
using FrogExtractorLibrary;
using System;
using System.Collections.Generic;

using PASSExtractorLibrary;
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Gateways.Timetables
{
    public class PeriodsGateway : FrogExtractorLibrary.Gateways.Timetables.PeriodsGateway
    {
        private static PeriodsGateway instance;
        private Controller controller;

        private PeriodsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Only the first call builds the gateway; afterwards it is returned as is.
        /// </summary>
        public static PeriodsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new PeriodsGateway(controller);
            }
            return instance;
        }

        protected override bool _Has()
        {
            return true;
        }

        protected override List<FrogExtractorLibrary.Data.Timetables.Period> _Extract(School school)
        {
            List<FrogExtractorLibrary.Data.Timetables.Period> periods = new List<FrogExtractorLibrary.Data.Timetables.Period>();
            FrogExtractorLibrary.Data.Timetables.Period p = null;
            // DISTINCT includes DESCRIPTION, so a period with two descriptions yields two Periods
            // with the same Id.
            foreach (System.Data.DataRow r in ClientFactory.Instance().Build(school).RunSQL("SELECT DISTINCT TIME_TABLE, DESCRIPTION, PERIOD_NUM, DAY_NUMBER FROM " + school.CustomSettings["schoolcode"] + "_AC_TIMETABLE;").Rows)
            {
                p = new FrogExtractorLibrary.Data.Timetables.Period();
                p.Id = r["TIME_TABLE"].ToString() + "#" + r["DAY_NUMBER"].ToString() + "#" + r["PERIOD_NUM"].ToString();
                p.Name = r["DESCRIPTION"].ToString();
                p.DayId = r["TIME_TABLE"].ToString() + "#" + r["DAY_NUMBER"].ToString();
                int order = 0;
                // TryParse leaves order at 0 when PERIOD_NUM is not a whole number: '3' gives 3,
                // and '3a' gives 0.
                Int32.TryParse(r["PERIOD_NUM"].ToString(),out order);
                p.Order = order;
                periods.Add(p);
            }
            return periods;
        }
    }
}
