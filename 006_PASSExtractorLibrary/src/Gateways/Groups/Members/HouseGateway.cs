/*
 * Produces house membership records that pair each pupil with their house for the academic year. A
 * singleton serves them, and its _Extract runs one query and maps each row. GroupId uses the same
 * HOUSE_ID that the house groups take as Id, so the two lists link up.
 */
using FrogExtractorLibrary;
using System;
using System.Collections.Generic;

using PASSExtractorLibrary;
using FrogExtractorLibrary.Data.Groups.Members;
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Gateways.Groups.Members
{
    public class HouseGateway : FrogExtractorLibrary.Gateways.Groups.Members.HouseGateway
    {
        private static HouseGateway instance;
        private Controller controller;

        private HouseGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// The first caller's controller is the one kept; later arguments are ignored.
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

        protected override List<FrogExtractorLibrary.Data.Groups.Members.House> _Extract(School school)
        {
            List<FrogExtractorLibrary.Data.Groups.Members.House> houses = new List<FrogExtractorLibrary.Data.Groups.Members.House>();
            FrogExtractorLibrary.Data.Groups.Members.House m = null;
            // The inner JOIN keeps only houses that have a pupil detail row for the year, giving
            // one row per house and pupil. DISTINCT runs over all three selected columns.
            foreach (System.Data.DataRow r in ClientFactory.Instance().Build(school).RunSQL("SELECT DISTINCT CH.HOUSE_ID, CD.PUPIL_NAME_ID, CD.PUPIL_ID FROM " + school.CustomSettings["schoolcode"] + "_AD_CURR_HOUSES as CH JOIN " + school.CustomSettings["schoolcode"] + "_AD_CURR_DETAILS as CD ON CD.ACADEMIC_HOUSE = CH.CODE AND CD.ACADEMIC_YEAR = @academicyear;").Rows)
            {
                m = new FrogExtractorLibrary.Data.Groups.Members.House();
                // Rows without a HOUSE_ID are dropped rather than emitted with an empty group.
                if (r["HOUSE_ID"] != DBNull.Value)
                {
                    m.GroupId = r["HOUSE_ID"].ToString();
                    // PUPIL_NAME_ID, not PUPIL_ID, is the user key here; a null becomes an empty
                    // string.
                    m.UserId = r["PUPIL_NAME_ID"].ToString();
                    houses.Add(m);
                }
            }
            return houses;
        }
    }
}
