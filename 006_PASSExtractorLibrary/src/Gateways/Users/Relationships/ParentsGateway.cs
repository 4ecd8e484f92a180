/*
 * Produces parent–child relationship records by joining each school's current contacts to its
 * pupil details for one academic year. It keeps adult, living parent contacts whose visibility is
 * not restricted. A contact with several children gives one record per child, and the record id
 * combines both ids so each pair stays distinct. The relationship type comes from
 * CONTACT_RELATION, refined by a gender inferred from the contact's title. Only this current set
 * is available; the pre-admission, dual-registration and guest variants report false and throw if
 * called.
 */
using FrogExtractorLibrary;
using FrogExtractorLibrary.Data.Users.Relationships;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;
using System.Data;

namespace PASSExtractorLibrary.Gateways.Users.Relationships
{
    /// <summary>
    /// An ExtractorLibrary Users.Relationships.Parents model gateway that uses the PASSExtractorLibrary logic
    /// </summary>
    public class ParentsGateway : FrogExtractorLibrary.Gateways.Users.Relationships.ParentsGateway
    {
        /// <summary>
        /// Shared across the process; set by the first Instance call only.
        /// </summary>
        private static ParentsGateway instance;
        private Controller controller;

        private ParentsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Returns a singleton of the Users.Relationships.ParentsGateway class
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

        protected override bool _Has()
        {
            return true;
        }

        protected override List<Parents> _Extract(School school)
        {
            List<Parents> results = new List<Parents>();
            
            Parents result = null;

            // One row per contact per child; the join on PUPIL_NAME_ID links each contact to that
            // pupil's details of the academic year, and contacts with restricted visibility are left out.
            DataTable data = ClientFactory.Instance().Build(school).RunSQL(
                "SELECT CC.*, CD.PUPIL_ID, CD.PUPIL_NAME_ID FROM " + school.CustomSettings["schoolcode"] +
                "_AD_CURR_CONTACT AS CC JOIN " + school.CustomSettings["schoolcode"] +
                "_AD_CURR_DETAILS AS CD ON CD.PUPIL_NAME_ID = CC.PUPIL_NAME_ID AND CD.ACADEMIC_YEAR = @academicyear WHERE CC.ADULT = 'Y' AND CC.RESTRICT_VISIBILITY = 'N' AND CC.PARENT = 'Y' AND CC.DECEASED = 'N'"
                );

            foreach (DataRow row in data.Rows)
            {
                result = new Parents();
                result.ParentId = row["NAME_ID"].ToString();
                result.ChildId = row["PUPIL_NAME_ID"].ToString();
                // ToString of a DBNull is an empty string, so a missing EMERGENCY value counts as
                // not an emergency contact; the lowercase compare accepts both 'Y' and 'y'.
                if (row["EMERGENCY"].ToString().ToLower() == "y")
                {
                    result.IsEmergencyContact = true;
                }
                else
                {
                    result.IsEmergencyContact = false;
                }

                // 0 means unknown, 1 a female title and 2 a male title; any title outside the five
                // listed, including an empty one, stays 0.
                int gender = 0;
                switch (row["TITLE"].ToString().ToLower()) {
                    case "mrs":
                    case "miss":
                    case "ms":
                        gender = 1;
                        break;
                    case "mr":
                    case "sir":
                        gender = 2;
                        break;
                }

                // Every record is marked as having parental responsibility, whatever its
                // relationship type.
                result.ParentalResponsibililty = true;

                // Lowercasing makes the match case-insensitive, so 'Parent' and 'PARENT' both
                // reach the parent case.
                switch (row["CONTACT_RELATION"].ToString().ToLower()) {
                    case "guardian":
                        result.RelationshipType = RelationshipType.SocialCareWorker;
                        break;

                    // For example, relation 'parent' with title 'Mrs' gives Mother, with 'Mr'
                    // gives Father, and with 'Dr' falls back to Parents.
                    case "parent":
                        if (gender == 1)
                        {
                            result.RelationshipType = RelationshipType.Mother;
                        }
                        else if (gender == 2)
                        {
                            result.RelationshipType = RelationshipType.Father;
                        }
                        else
                        {
                            result.RelationshipType = RelationshipType.Parents;
                        }
                        break;

                    case "step-parent":
                        if (gender == 1)
                        {
                            result.RelationshipType = RelationshipType.StepMother;
                        }
                        else if (gender == 2)
                        {
                            result.RelationshipType = RelationshipType.StepFather;
                        }
                        else
                        {
                            result.RelationshipType = RelationshipType.StepParent;
                        }
                        break;

                    // Any other relation text, including an empty one, maps to Other.
                    default:
                        result.RelationshipType = RelationshipType.Other;
                        break;
                }

                // Parent 101 and child 205 give the id "101#205", so the same parent linked to two
                // children gets two ids.
                result.Id = result.ParentId + "#" + result.ChildId;
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// False marks pre-admission relationships as unavailable; _ExtractPreAdmin throws
        /// NotImplementedException if reached.
        /// </summary>
        protected override bool _HasPreAdmin()
        {
            return false;
        }

        protected override List<Parents> _ExtractPreAdmin(School school)
        {
            throw new NotImplementedException();
        }

        protected override bool _HasDualReg()
        {
            return false;
        }

        protected override List<Parents> _ExtractDualReg(School school)
        {
            throw new NotImplementedException();
        }

        protected override bool _HasGuest()
        {
            return false;
        }

        protected override List<Parents> _ExtractGuest(School school)
        {
            throw new NotImplementedException();
        }
    }
}
