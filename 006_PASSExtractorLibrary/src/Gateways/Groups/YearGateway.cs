/*
 * Lists year groups from the form years table through a singleton. Its _Extract runs one query and
 * maps each row to a Year with id, name, code and year number.
 */
using FrogExtractorLibrary;
using System;
using System.Collections.Generic;

using PASSExtractorLibrary;
using FrogExtractorLibrary.Data.Groups;
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Gateways.Groups
{
    public class YearGateway : FrogExtractorLibrary.Gateways.Groups.YearGateway
    {
        private static YearGateway instance;
        private Controller controller;

        private YearGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Only the first call constructs the gateway; its controller is the one kept.
        /// </summary>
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

        protected override List<FrogExtractorLibrary.Data.Groups.Year> _Extract(School school)
        {
            List<FrogExtractorLibrary.Data.Groups.Year> years = new List<FrogExtractorLibrary.Data.Groups.Year>();
            FrogExtractorLibrary.Data.Groups.Year y = null;
            // The LEFT JOIN to pupil details does not filter, so every form year is returned
            // whatever the academic year. DISTINCT folds away the repeats the join creates.
            foreach (System.Data.DataRow r in ClientFactory.Instance().Build(school).RunSQL("SELECT DISTINCT CY.* FROM " + school.CustomSettings["schoolcode"] + "_AD_CURR_FORM_YEARS as CY LEFT JOIN " + school.CustomSettings["schoolcode"] + "_AD_CURR_DETAILS as CD ON CD.FORM_YEAR_CODE = CY.CODE AND CD.ACADEMIC_YEAR = @academicyear;").Rows)
            {
                y = new FrogExtractorLibrary.Data.Groups.Year();
                y.Id = r["FORM_YEAR_ID"].ToString();
                // ToString is used here rather than an as cast, so a column that is not text is
                // still converted.
                if (r["DESCRIPTION"] != DBNull.Value) y.Name = r["DESCRIPTION"].ToString();
                if (r["CODE"] != DBNull.Value) y.Code = r["CODE"].ToString();
                // The unboxing cast needs DFES_YEAR_NUMBER stored as a 32-bit integer; any other
                // column type throws InvalidCastException.
                if (r["DFES_YEAR_NUMBER"] != DBNull.Value) y.Year = (int)r["DFES_YEAR_NUMBER"];
                years.Add(y);
            }
            return years;
        }
    }
}
