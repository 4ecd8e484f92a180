/*
 * Lists registration forms as groups, with the form tutor as teacher. A singleton's _Extract runs
 * one query over the forms, pupil details and staff tables. Id is FORM_ID, which registration
 * memberships use as GroupId.
 */
using FrogExtractorLibrary;
using System;
using System.Collections.Generic;

using PASSExtractorLibrary;
using FrogExtractorLibrary.Settings;

namespace PASSExtractorLibrary.Gateways.Groups
{
    public class RegistrationGateway : FrogExtractorLibrary.Gateways.Groups.RegistrationGateway
    {
        private static RegistrationGateway instance;
        private Controller controller;

        private RegistrationGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Creates the instance on first use and returns that same one afterwards.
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

        protected override List<FrogExtractorLibrary.Data.Groups.Registration> _Extract(School school)
        {
            List<FrogExtractorLibrary.Data.Groups.Registration> registrations = new List<FrogExtractorLibrary.Data.Groups.Registration>();
            FrogExtractorLibrary.Data.Groups.Registration r = null;
            // Both joins are LEFT, so every form is listed even with no pupils for the year or no
            // tutor match. DISTINCT removes the repeats from the pupil join. If a TUTOR_CODE
            // matches two staff rows, the form comes back twice with the same Id, one teacher
            // each.
            foreach (System.Data.DataRow row in ClientFactory.Instance().Build(school).RunSQL("SELECT DISTINCT CF.*, ST.STAFF_ID FROM " + school.CustomSettings["schoolcode"] + "_AD_CURR_FORMS as CF LEFT JOIN " + school.CustomSettings["schoolcode"] + "_AD_CURR_DETAILS as CD ON CD.FORM_CODE = CF.CODE AND CD.ACADEMIC_YEAR = @academicyear LEFT JOIN " + school.CustomSettings["schoolcode"] + "_ST_DETAILS as ST ON ST.CODE = CF.TUTOR_CODE;").Rows)
            {
                r = new FrogExtractorLibrary.Data.Groups.Registration();
                r.Id = row["FORM_ID"].ToString();
                if (row["DESCRIPTION"] != DBNull.Value) r.Name = row["DESCRIPTION"] as string;
                if (row["CODE"] != DBNull.Value) r.Code = row["CODE"] as string;
                // The tutor's STAFF_ID is added only when the staff lookup found a row; otherwise
                // TeacherIds stays as constructed.
                if (row["STAFF_ID"] != DBNull.Value) r.TeacherIds.Add(row["STAFF_ID"].ToString());
                registrations.Add(r);
            }
            return registrations;
        }
    }
}
