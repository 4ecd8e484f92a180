/*
 * Lists which pupil belongs to which registration form in the academic year. A singleton serves
 * the data, and its _Extract runs one query and turns each row into a membership. GroupId is the
 * FORM_ID that the registration groups also use as Id.
 */
using FrogExtractorLibrary;
using System.Collections.Generic;

using PASSExtractorLibrary;
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Gateways.Groups.Members
{
    public class RegistrationGateway : FrogExtractorLibrary.Gateways.Groups.Members.RegistrationGateway
    {
        private static RegistrationGateway instance;
        private Controller controller;

        private RegistrationGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Creates the instance once; a controller passed on later calls is not stored.
        /// </summary>
        public static RegistrationGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new RegistrationGateway(controller);
            }
            return instance;
        }

        protected override bool _Has()
        {
            return true;
        }

        protected override List<FrogExtractorLibrary.Data.Groups.Members.Registration> _Extract(School school)
        {
            List<FrogExtractorLibrary.Data.Groups.Members.Registration> registrations = new List<FrogExtractorLibrary.Data.Groups.Members.Registration>();
            FrogExtractorLibrary.Data.Groups.Members.Registration m = null;
            // The inner JOIN on FORM_CODE keeps only forms with pupils in the academic year,
            // giving one row per form and pupil pair. DISTINCT also covers PUPIL_ID.
            foreach (System.Data.DataRow row in ClientFactory.Instance().Build(school).RunSQL("SELECT DISTINCT CF.FORM_ID, CD.PUPIL_NAME_ID, CD.PUPIL_ID FROM " + school.CustomSettings["schoolcode"] + "_AD_CURR_FORMS as CF JOIN " + school.CustomSettings["schoolcode"] + "_AD_CURR_DETAILS as CD ON CD.FORM_CODE = CF.CODE AND CD.ACADEMIC_YEAR = @academicyear;").Rows)
            {
                m = new FrogExtractorLibrary.Data.Groups.Members.Registration();
                // There are no null checks here. A null FORM_ID or PUPIL_NAME_ID becomes an empty
                // string, and the row is still added.
                m.GroupId = row["FORM_ID"].ToString();
                m.UserId = row["PUPIL_NAME_ID"].ToString();
                registrations.Add(m);
            }
            return registrations;
        }
    }
}
