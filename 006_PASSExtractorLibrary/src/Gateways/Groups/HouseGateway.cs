/*
 * Lists every house in the school's tables as a House group, one per distinct house row. A
 * singleton reached through Instance serves the _Has and _Extract overrides. _Extract runs one
 * query through the client that ClientFactory builds for the school, then maps each row.
 */
using FrogExtractorLibrary;
using System;
using System.Collections.Generic;

using PASSExtractorLibrary;
using FrogExtractorLibrary.Data.Groups;
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Gateways.Groups
{
    public class HouseGateway : FrogExtractorLibrary.Gateways.Groups.HouseGateway
    {
        private static HouseGateway instance;
        private Controller controller;

        private HouseGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Builds the instance on the first call only. Later calls return that same object and
        /// ignore their controller argument.
        /// </summary>
        public static HouseGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new HouseGateway(controller);
            }
            return instance;
        }

        protected override bool _Has()
        {
            return true;
        }

        protected override List<FrogExtractorLibrary.Data.Groups.House> _Extract(School school)
        {
            List<FrogExtractorLibrary.Data.Groups.House> houses = new List<FrogExtractorLibrary.Data.Groups.House>();
            FrogExtractorLibrary.Data.Groups.House h = null;
            // Table names are prefixed with the school's schoolcode custom setting. The LEFT JOIN
            // to the details table filters nothing, so houses with no pupils in the academic year
            // are still listed. DISTINCT collapses the repeated house rows that the join produces,
            // one for each matching pupil.
            foreach (System.Data.DataRow r in ClientFactory.Instance().Build(school).RunSQL("SELECT DISTINCT CH.* FROM " + school.CustomSettings["schoolcode"] + "_AD_CURR_HOUSES as CH LEFT JOIN " + school.CustomSettings["schoolcode"] + "_AD_CURR_DETAILS as CD ON CD.ACADEMIC_HOUSE = CH.CODE AND CD.ACADEMIC_YEAR = @academicyear;").Rows)
            {
                h = new FrogExtractorLibrary.Data.Groups.House();
                // A null HOUSE_ID gives an empty Id, since DBNull converts to an empty string.
                h.Id = r["HOUSE_ID"].ToString();
                // The as cast yields null when the column is not a string, so Name and Code stay
                // unset for null or non-text values.
                if (r["DESCRIPTION"] != DBNull.Value) h.Name = r["DESCRIPTION"] as string;
                if (r["CODE"] != DBNull.Value) h.Code = r["CODE"] as string;
                houses.Add(h);
            }
            return houses;
        }
    }
}
