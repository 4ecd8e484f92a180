/*
 * Builds one Parent record per contact from the schoolcode-prefixed _AD_CURR_CONTACT table, taking
 * only rows flagged as adult, parent and not deceased. The same contact can appear on several
 * rows, so rows are collapsed by NAME_ID, and the first row seen for each id supplies all of its
 * fields. Relationships() links this gateway to the PASS relationships gateway, which pairs the
 * same contacts with children. Only the current-contact set is offered: the pre-admission,
 * dual-registration and guest flags are false, and their extract methods throw
 * NotImplementedException.
 */
using FrogExtractorLibrary;
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Gateways.Users.Relationships;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PASSExtractorLibrary.Gateways.Users.Relationships;

namespace PASSExtractorLibrary.Gateways.Users
{
    /// <summary>
    /// An ExtractorLibrary Users.Parents model gateway that uses the PASSExtractorLibrary logic
    /// </summary>
    public class ParentsGateway : FrogExtractorLibrary.Gateways.Users.ParentsGateway
    {
        private static ParentsGateway instance;
        private Controller controller;

        private ParentsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Returns a singleton of the Users.ParentsGateway class
        /// </summary>
        /// <param name="controller">
        /// A reference to the Controller class that will be used
        /// </param>
        /// <returns></returns>
        public static ParentsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new ParentsGateway(controller);
            }
            return instance;
        }

        public override FrogExtractorLibrary.Gateways.Users.Relationships.ParentsGateway Relationships()
        {
            return PASSExtractorLibrary.Gateways.Users.Relationships.ParentsGateway.Instance(controller);
        }

        protected override bool _Has()
        {
            return true;
        }

        protected override List<Parent> _ExtractParents(School school)
        {
            // Keyed by NAME_ID so duplicate contact rows are dropped; a contact listed on three
            // rows yields one Parent built from the first of them.
            Dictionary<String, Parent> results = new Dictionary<string, Parent>();
            Parent result = null;

            DataTable data = ClientFactory.Instance().Build(school).RunSQL("SELECT * FROM " + school.CustomSettings["schoolcode"] + "_AD_CURR_CONTACT WHERE ADULT = 'Y' AND PARENT = 'Y' AND DECEASED = 'N'");

            foreach (DataRow row in data.Rows)
            {
                result = new Parent();
                result.Id = row["NAME_ID"].ToString();

                // Later rows with an id already seen are skipped entirely, so differing phone or
                // email values on those rows are not merged in.
                if (!results.ContainsKey(result.Id))
                {
                    if (row["TITLE"] != System.DBNull.Value)
                        result.Title = row["TITLE"].ToString();
                    // The as-cast yields null if the column holds a non-string type, and the
                    // fallback below then treats that like a missing value.
                    if (row["PREFERRED_NAME"] != System.DBNull.Value)
                        result.ChosenForename = row["PREFERRED_NAME"] as String;
                    if (row["FIRST_NAMES"] != System.DBNull.Value)
                        result.LegalForename = row["FIRST_NAMES"] as String;
                    // Each forename fills the other when missing: FIRST_NAMES "Jane" with no
                    // PREFERRED_NAME sets both to "Jane", while if both are missing both stay
                    // null.
                    if (String.IsNullOrEmpty(result.ChosenForename))
                        result.ChosenForename = result.LegalForename;
                    else if (String.IsNullOrEmpty(result.LegalForename))
                        result.LegalForename = result.ChosenForename;

                    // Only one surname column is read, so the chosen and legal surnames are set to
                    // the same value.
                    if (row["SURNAME"] != System.DBNull.Value)
                    {
                        result.ChosenSurname = row["SURNAME"] as String;
                        result.LegalSurname = result.ChosenSurname;
                    }

                    // The daytime number is stored as the work phone and the evening number as the
                    // home phone.
                    if (row["DAYTIME_TELEPHONE"] != System.DBNull.Value)
                        result.WorkTel = row["DAYTIME_TELEPHONE"] as String;
                    if (row["EMAIL_ADDRESS"] != System.DBNull.Value)
                        result.HomeEmail = row["EMAIL_ADDRESS"] as String;
                    if (row["MOBILE_TELEPHONE"] != System.DBNull.Value)
                        result.HomeMobile = row["MOBILE_TELEPHONE"] as String;
                    if (row["EVENING_TELEPHONE"] != System.DBNull.Value)
                        result.HomeTel = row["EVENING_TELEPHONE"] as String;

                    results.Add(result.Id, result);
                }
            }

            return results.Values.ToList();
        }

        /// <summary>
        /// False tells callers there is no pre-admission set; _ExtractPreAdminParents throws if it
        /// is called anyway.
        /// </summary>
        protected override bool _HasPreAdmin()
        {
            return false;
        }

        protected override List<Parent> _ExtractPreAdminParents(School school)
        {
            throw new NotImplementedException();
        }

        protected override bool _HasDualReg()
        {
            return false;
        }

        protected override List<Parent> _ExtractDualRegParents(School school)
        {
            throw new NotImplementedException();
        }

        protected override bool _HasGuest()
        {
            return false;
        }

        protected override List<Parent> _ExtractGuestParents(School school)
        {
            throw new NotImplementedException();
        }
    }
}
