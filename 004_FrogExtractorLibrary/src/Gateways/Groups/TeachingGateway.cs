/*
 * Abstract base for Teaching groups. Has leaves availability entirely to the subclass. Extract
 * converts the subclass list into a dictionary keyed by Teaching.Id, and throws
 * NotAvailableException when Has is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Groups;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Groups
{
    public abstract class TeachingGateway
    {
        protected abstract bool _Has();
        protected abstract List<Teaching> _Extract(School school);
        public bool Has(School school)
        {
            return _Has();
        }
        /// <summary>
        /// Counts before deduplication and without the Has check.
        /// </summary>
        public int Test(School school)
        {
            return _Extract(school).Count();
        }
        public Dictionary<string, Teaching> Extract(School school)
        {
            if (Has(school))
            {
                return AddToDictionary(_Extract(school));

            }
            throw new NotAvailableException();
        }
        /// <summary>
        /// The first Teaching per Id is stored and later entries with the same Id are dropped. For
        /// example, ids 1, 2, 1 give two entries, and the first 1 is kept.
        /// </summary>
        private Dictionary<string, Teaching> AddToDictionary(List<Teaching> teachings)
        {
            Dictionary<string, Teaching> dictionary = new Dictionary<string, Teaching>();

            foreach (Teaching teaching in teachings)
            {
                if (!dictionary.ContainsKey(teaching.Id))
                {
                    dictionary.Add(teaching.Id, teaching);
                }
            }
            return dictionary;

        }
    }
}
