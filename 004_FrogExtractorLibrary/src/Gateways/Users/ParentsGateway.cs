/*
 * Base for parent sources split into four groups: parents, PreAdmin, DualReg and Guest. Each group
 * has its own subclass flag and raw list. The Has methods pass the flag through, and the Test
 * methods count the raw list without checking it. The Extract methods check the flag, then key the
 * list by Id, keeping the first entry for each Id. Relationships are reached through a separate
 * sub-gateway.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Settings;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Gateways.Users
{
    public abstract class ParentsGateway
    {
        #region Validator methods
        protected abstract bool _Has();
        protected abstract bool _HasPreAdmin();
        protected abstract bool _HasDualReg();
        protected abstract bool _HasGuest();
        #endregion

        #region endpoint methods
        protected abstract List<Parent> _ExtractParents(School school);
        protected abstract List<Parent> _ExtractPreAdminParents(School school);
        protected abstract List<Parent> _ExtractDualRegParents(School school);
        protected abstract List<Parent> _ExtractGuestParents(School school);
        #endregion

        #region Accessors
        /// <summary>
        /// The school argument is not consulted here or in the other three Has methods, and no end
        /// point check is made.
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
        /// Calls the subclass even when Has is false, and counts duplicates, since it works on the
        /// raw list.
        /// </summary>
        public int TestParents(School school)
        {
            return _ExtractParents(school).Count;
        }

        public int TestPreAdminParents(School school)
        {
            return _ExtractPreAdminParents(school).Count;
        }

        public int TestDualRegParents(School school)
        {
            return _ExtractDualRegParents(school).Count;
        }

        public int TestGuestParents(School school)
        {
            return _ExtractGuestParents(school).Count;
        }

        /// <summary>
        /// Throws NotAvailableException before the subclass extraction runs when the flag is false;
        /// otherwise it builds a new dictionary on each call.
        /// </summary>
        public Dictionary<string, Parent> ExtractParents(School school)
        {
            if (Has(school))
            {
                List<Parent> all = _ExtractParents(school);
                Dictionary<string, Parent> uniqueParents = new Dictionary<string, Parent>();

                foreach (Parent parent in all)
                {
                    // The first entry for an Id wins: [P1(id 7), P2(id 7), P3(id 9)] gives {7: P1,
                    // 9: P3}. A null Id makes ContainsKey throw ArgumentNullException.
                    if (!uniqueParents.ContainsKey(parent.Id))
                    {
                        uniqueParents.Add(parent.Id, parent);
                    }
                }

                return uniqueParents;
            }
            else
            {
                throw new NotAvailableException();
            }
        }

        public Dictionary<string, Parent> ExtractPreAdminParents(School school)
        {
            // Gated by the PreAdmin flag alone, independent of the general flag, so this group can
            // be extracted even when ExtractParents throws.
            if (HasPreAdmin(school))
            {
                List<Parent> all = _ExtractPreAdminParents(school);
                Dictionary<string, Parent> uniqueParents = new Dictionary<string, Parent>();

                foreach (Parent parent in all)
                {
                    if (!uniqueParents.ContainsKey(parent.Id))
                    {
                        uniqueParents.Add(parent.Id, parent);
                    }
                }

                return uniqueParents;
            }
            else
            {
                throw new NotAvailableException();
            }
        }

        public Dictionary<string, Parent> ExtractDualRegParents(School school)
        {
            // Same steps as ExtractParents, gated only by the DualReg flag.
            if (HasDualReg(school))
            {
                List<Parent> all = _ExtractDualRegParents(school);
                Dictionary<string, Parent> uniqueParents = new Dictionary<string, Parent>();

                foreach (Parent parent in all)
                {
                    if (!uniqueParents.ContainsKey(parent.Id))
                    {
                        uniqueParents.Add(parent.Id, parent);
                    }
                }

                return uniqueParents;
            }
            else
            {
                throw new NotAvailableException();
            }
        }

        public Dictionary<string, Parent> ExtractGuestParents(School school)
        {
            // Gated only by the Guest flag. Each group call builds its own dictionary, so a parent
            // returned in several groups appears in each result separately.
            if (HasGuest(school))
            {
                List<Parent> all = _ExtractGuestParents(school);
                Dictionary<string, Parent> uniqueParents = new Dictionary<string, Parent>();

                foreach (Parent parent in all)
                {
                    if (!uniqueParents.ContainsKey(parent.Id))
                    {
                        uniqueParents.Add(parent.Id, parent);
                    }
                }

                return uniqueParents;
            }
            else
            {
                throw new NotAvailableException();
            }
        }
        #endregion

        #region Sub getters
        /// <summary>
        /// Returns the gateway from the Relationships namespace, a different type from this
        /// ParentsGateway despite the shared name.
        /// </summary>
        public abstract Relationships.ParentsGateway Relationships();
        #endregion
    }
}
