/*
 * Reads year-group membership for a school with one SQL query and turns each returned row into a
 * Year record that pairs a group id with a pupil id. _Has is fixed at true, so callers see this
 * data as available. _Extract runs the query through the client that ClientFactory builds for the
 * school. The gateway is one shared instance, made on the first Instance call from that call's
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace PASSExtractorLibrary.Gateways.Groups.Members
{
    /// <summary>
    /// Year-group membership gateway, which reports data as available.
    /// </summary>
    public class YearGateway : FrogExtractorLibrary.Gateways.Groups.Members.YearGateway
    {
        private static YearGateway instance;
        private Controller controller;

        private YearGateway(Controller controller)
        {
            this.controller = controller;
        }

        public static YearGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new YearGateway(controller);
            }

            return instance;
        }

        protected override bool _Has()
        {
            return true;
        }

        protected override List<FrogExtractorLibrary.Data.Groups.Members.Year> _Extract(FrogExtractorLibrary.Settings.School school)
        {
            List<FrogExtractorLibrary.Data.Groups.Members.Year> years = new List<FrogExtractorLibrary.Data.Groups.Members.Year>();

            FrogExtractorLibrary.Data.Groups.Members.Year current = null;

            // Both table names are prefixed with the school's schoolcode setting, after filtering
            // it down to letters, digits and underscores. A null setting is replaced by an empty
            // string before filtering. For example, "St-Ann 01" becomes "StAnn01".
            string schoolcode = new string((school.CustomSettings["schoolcode"] ?? "").Where(c => char.IsLetterOrDigit(c) || c == '_').ToArray());

            // The school's cached client runs the query. An empty result gives an empty list, not
            // null.
            foreach (DataRow database_row in ClientFactory.Instance().Build(school).RunSQL("SELECT DISTINCT CY.FORM_YEAR_ID, CD.PUPIL_NAME_ID, CD.PUPIL_ID " +
                "FROM " + schoolcode + "_AD_CURR_FORM_YEARS AS CY " +
                "JOIN " + schoolcode + "_AD_CURR_DETAILS as CD ON CD.FORM_YEAR_CODE = CY.CODE AND CD.ACADEMIC_YEAR = @academicyear;").Rows)
            {
                // A fresh Year is built for every row, so the output list has exactly as many
                // entries as the query returns rows, in the same order.
                current = new FrogExtractorLibrary.Data.Groups.Members.Year();
                current.GroupId = database_row["FORM_YEAR_ID"].ToString();
                current.UserId = database_row["PUPIL_NAME_ID"].ToString();
                years.Add(current);
            }

            return years;
        }
    }
}
