/*
 * Abstract base for reading Detention records from a school. Subclasses supply _Has and _Extract.
 * Has returns false for IAmLearning endpoints and otherwise needs both school.HasPep() and _Has.
 * Extract calls _Extract only after Has passes, and otherwise throws NotAvailableException.
 */
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Behaviours;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Behaviour
{
    public abstract class DetentionsGateway
    {
        protected abstract bool _Has();

        protected abstract List<Detention> _Extract(School school);

        public bool Has(School school)
        {
            if (school.EndPoint == EndPoint.IAmLearning)
            {
                return false;
            }

            return school.HasPep() && _Has();
        }

        /// <summary>
        /// Counts straight from _Extract, so unlike Extract it runs even when Has would return
        /// false.
        /// </summary>
        public int Test(School school)
        {
            return _Extract(school).Count();
        }

        public List<Detention> Extract(School school)
        {
            if (Has(school))
            {
                return _Extract(school);
            }

            throw new NotAvailableException();
        }
    }
}
