/*
 * Abstract base for Other groups. Has relies only on the subclass _Has. Extract builds a
 * dictionary keyed by Other.Id from the subclass list and throws NotAvailableException when Has is
 * false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Groups;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Groups
{
    public abstract class OtherGateway
    {
        protected abstract bool _Has();
        protected abstract List<Other> _Extract(School school);
        public bool Has(School school)
        {
            return _Has();
        }
        /// <summary>
        /// Counts the undeduplicated list, so this can exceed the size of the dictionary from
        /// Extract.
        /// </summary>
        public int Test(School school)
        {
            return _Extract(school).Count();
        }
        public Dictionary<string, Other> Extract(School school)
        {
            if (Has(school))
            {
                return AddToDictionary(_Extract(school));

            }
            throw new NotAvailableException();
        }
        /// <summary>
        /// Keeps the first Other for each Id and ignores repeats, so a list with ids X, Y, X yields
        /// two entries.
        /// </summary>
        private Dictionary<string, Other> AddToDictionary(List<Other> others)
        {
            Dictionary<string, Other> dictionary = new Dictionary<string, Other>();

            foreach (Other other in others)
            {
                if (!dictionary.ContainsKey(other.Id))
                {
                    dictionary.Add(other.Id, other);
                }
            }
            return dictionary;

        }
    }
}
