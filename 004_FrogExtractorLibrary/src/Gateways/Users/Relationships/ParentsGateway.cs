/*
 * Provides the availability gate for parent relationship lists in four groups: main,
 * pre-admission, dual registration and guest. Each group pairs a Has check with an Extract call
 * that throws NotAvailableException when the check fails. The Test counters call the subclass
 * directly and skip those checks. Subclasses can map source text to RelationshipType with
 * parseRelationshipType.
 */
using System;
using System.Collections.Generic;

using FrogExtractorLibrary.Settings;
using FrogExtractorLibrary.Data.Users.Relationships;

namespace FrogExtractorLibrary.Gateways.Users.Relationships
{
    public abstract class ParentsGateway
    {
        protected abstract bool _Has();
        protected abstract bool _HasPreAdmin();
        protected abstract bool _HasDualReg();
        protected abstract bool _HasGuest();

        protected abstract List<Parents> _Extract(School school);
        protected abstract List<Parents> _ExtractPreAdmin(School school);
        protected abstract List<Parents> _ExtractDualReg(School school);
        protected abstract List<Parents> _ExtractGuest(School school);

        /// <summary>
        /// All four Has methods ignore the school argument and only return the subclass's answer.
        /// </summary>
        public bool Has(School school)
        {            
            return _Has();
        }

        public bool HasPreAdmin(School school)
        {
            return _HasPreAdmin();
        }

        public bool HasDualReg(School school)
        {
            return _HasDualReg();
        }

        public bool HasGuest(School school)
        {
            return _HasGuest();
        }

        /// <summary>
        /// Counts run the full subclass extraction even when the matching Has method would return
        /// false.
        /// </summary>
        public int TestRelationships(School school)
        {
            return _Extract(school).Count;
        }

        public int TestPreAdminRelationships(School school)
        {
            return _ExtractPreAdmin(school).Count;
        }

        public int TestDualRegRelationships(School school)
        {
            return _ExtractDualReg(school).Count;
        }

        public int TestGuestRelationships(School school)
        {
            return _ExtractGuest(school).Count;
        }

        public List<Parents> Extract(School school)
        {
            if (Has(school))
            {
                return _Extract(school);
            }

            throw new NotAvailableException();
        }

        public List<Parents> ExtractPreAdmin(School school)
        {
            if (HasPreAdmin(school))
            {
                return _ExtractPreAdmin(school);
            }

            throw new NotAvailableException();
        }

        public List<Parents> ExtractDualReg(School school)
        {
            if (HasDualReg(school))
            {
                return _ExtractDualReg(school);
            }

            throw new NotAvailableException();
        }

        public List<Parents> ExtractGuest(School school)
        {
            if (HasGuest(school))
            {
                return _ExtractGuest(school);
            }

            throw new NotAvailableException();
        }

        /// <summary>
        /// Matching ignores case but not spacing. "Step Mother" gives StepMother, while
        /// "Stepmother" falls to Unknown. Three spellings all map to Other. A null rel_type throws
        /// when ToLower is called.
        /// </summary>
        protected RelationshipType parseRelationshipType(string rel_type)
        {
            switch (rel_type.ToLower())
            {
                case "mother":
                    return RelationshipType.Mother;
                case "father":
                    return RelationshipType.Father;
                case "step mother":
                    return RelationshipType.StepMother;
                case "step father":
                    return RelationshipType.StepFather;
                case "foster mother":
                    return RelationshipType.FosterMother;
                case "foster father":
                    return RelationshipType.FosterFather;
                case "other":
                case "other contact":
                case "other family member":
                    return RelationshipType.Other;
                default:
                    return RelationshipType.Unknown;
            }

        }

    }

}
