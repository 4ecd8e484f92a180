/*
 * Abstract base for House groups. Has defers straight to the subclass _Has with no endpoint check.
 * Extract turns the subclass list into a dictionary keyed by House.Id and throws
 * NotAvailableException when Has is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Groups;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Groups
{
    public abstract class HouseGateway
    {
        protected abstract bool _Has();
        protected abstract List<House> _Extract(School school);
        public bool Has(School school)
        {
            return _Has();
        }
        /// <summary>
        /// Counts the raw list, so duplicate Ids are counted here but collapse in Extract.
        /// </summary>
        public int Test(School school)
        {
            return _Extract(school).Count();
        }
        public Dictionary<string, House> Extract(School school)
        {
            if (Has(school))
            {
                return AddToDictionary(_Extract(school));

            }
            throw new NotAvailableException();
        }
        /// <summary>
        /// The first House for each Id wins. Later duplicates are skipped instead of triggering the
        /// exception that Add throws for an existing key.
        /// </summary>
        private Dictionary<string, House> AddToDictionary(List<House> houses)
        {
            Dictionary<string, House> dictionary = new Dictionary<string, House>();

            foreach (House house in houses)
            {
                if (!dictionary.ContainsKey(house.Id))
                {
                    dictionary.Add(house.Id, house);
                }
            }
            return dictionary;

        }
    }
}
