/*
 * Links one parent to one child by their string ids, with the kind of relationship and three
 * yes/no flags for parental responsibility, emergency contact and court order.
 */
using System;

namespace FrogExtractorLibrary.Data.Users.Relationships
{
    public class Parents
    {
        private String id = String.Empty;
        private String parentId = String.Empty;
        private String childId = String.Empty;
        /// <summary>
        /// Starts at Unknown until a relationship type is set.
        /// </summary>
        private RelationshipType relationshipType = RelationshipType.Unknown;
        /// <summary>
        /// The three flags have no initialiser, so each starts false.
        /// </summary>
        private bool parentalResponsibility;
        private bool isEmergencyContact;
        private bool hasCourtOrder;

        public Parents()
        {
        }

        public String Id
        {
            get { return id; }
            set { id = value; }
        }

        public String ParentId
        {
            get { return parentId; }
            set { parentId = value; }
        }

        public String ChildId
        {
            get { return childId; }
            set { childId = value; }
        }

        public RelationshipType RelationshipType
        {
            get { return relationshipType; }
            set { relationshipType = value; }
        }

        public bool ParentalResponsibililty
        {
            get { return parentalResponsibility; }
            set { parentalResponsibility = value; }
        }

        public bool IsEmergencyContact
        {
            get { return isEmergencyContact; }
            set { isEmergencyContact = value; }
        }

        public bool HasCourtOrder
        {
            get { return hasCourtOrder; }
            set { hasCourtOrder = value; }
        }

    }
}
