/*
 * Maps pupils to the teaching sets they belong to in the academic year, using a singleton whose
 * _Extract runs a single query. GroupId is SUBJECT_SET_ID, the same value the teaching groups use
 * as Id.
 */
using FrogExtractorLibrary;
using FrogExtractorLibrary.Settings;
using System.Collections.Generic;

namespace PASSExtractorLibrary.Gateways.Groups.Members
{
    public class TeachingGateway : FrogExtractorLibrary.Gateways.Groups.Members.TeachingGateway
    {
        private static TeachingGateway instance;
        private Controller controller;

        private TeachingGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Only the first call constructs the gateway; every later call gets that object back.
        /// </summary>
        public static TeachingGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new TeachingGateway(controller);
            }
            return instance;
        }

        protected override bool _Has()
        {
            return true;
        }

        protected override List<FrogExtractorLibrary.Data.Groups.Members.Teaching> _Extract(School school)
        {
            List<FrogExtractorLibrary.Data.Groups.Members.Teaching> teachings = new List<FrogExtractorLibrary.Data.Groups.Members.Teaching>();
            FrogExtractorLibrary.Data.Groups.Members.Teaching m = null;
            // Each SUBJECT_SETS row ties a set to a pupil. The join on PUPIL_ID and year pulls in
            // that pupil's PUPIL_NAME_ID, and only sets marked IN_USE 'Y' for the academic year
            // are kept.
            foreach (System.Data.DataRow row in ClientFactory.Instance().Build(school).RunSQL("SELECT DISTINCT SS.SUBJECT_SET_ID, CD.PUPIL_NAME_ID, CD.PUPIL_ID FROM " + school.CustomSettings["schoolcode"] + "_AC_SUBJECT_SETS AS SS JOIN " + school.CustomSettings["schoolcode"] + "_AD_CURR_DETAILS as CD ON CD.ACADEMIC_YEAR = SS.ACADEMIC_YEAR AND CD.PUPIL_ID = SS.PUPIL_ID WHERE SS.ACADEMIC_YEAR = @academicyear AND SS.IN_USE = 'Y'").Rows)
            {
                m = new FrogExtractorLibrary.Data.Groups.Members.Teaching();
                m.GroupId = row["SUBJECT_SET_ID"].ToString();
                // Null IDs become empty strings, and such rows are not skipped.
                m.UserId = row["PUPIL_NAME_ID"].ToString();
                teachings.Add(m);
            }
            return teachings;
        }
    }
}
