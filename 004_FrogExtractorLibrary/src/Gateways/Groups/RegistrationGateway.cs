/*
 * Abstract base for Registration groups. Has relies only on the subclass _Has, with no endpoint
 * check. Extract turns the subclass list into a dictionary keyed by Registration.Id, or throws
 * NotAvailableException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Groups;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Groups
{
    public abstract class RegistrationGateway
    {
        protected abstract bool _Has();
        protected abstract List<Registration> _Extract(School school);
        public bool Has(School school)
        {
            return _Has();
        }
        /// <summary>
        /// Counts the raw subclass list, so duplicates are included here even though Extract drops
        /// them.
        /// </summary>
        public int Test(School school)
        {
            return _Extract(school).Count();
        }
        public Dictionary<string, Registration> Extract(School school)
        {
            if (Has(school))
            {
                return AddToDictionary(_Extract(school));

            }
            throw new NotAvailableException();
        }
        /// <summary>
        /// The first Registration per Id is kept and any later one with the same Id is skipped. The
        /// ContainsKey guard prevents Add from throwing on a duplicate key.
        /// </summary>
        private Dictionary<string, Registration> AddToDictionary(List<Registration> registrations)
        {
            Dictionary<string, Registration> dictionary = new Dictionary<string, Registration>();

            foreach (Registration registration in registrations)
            {
                if (!dictionary.ContainsKey(registration.Id))
                {
                    dictionary.Add(registration.Id, registration);
                }
            }
            return dictionary;

        }
    }
}
