/*
 * Base for address sources. A subclass supplies the raw list and its own support flag, and the
 * public methods add the end point test and reduce the list to one entry per Id. TestAddresses
 * skips the availability check and counts the raw list, so duplicates count there.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Settings;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Gateways
{
    public abstract class AddressGateway
    {
        #region Validator methods
        protected abstract bool _Has();
        #endregion
        #region endpoint methods
        protected abstract List<Address> _Extract(School school);
        #endregion

        public bool Has(School school)
        {
            // Addresses are offered only for the Frog3 end point, even if the subclass reports support.
            return school.EndPoint == EndPoint.Frog3 && _Has();
        }

        public int TestAddresses(School school)
        {
            return _Extract(school).Count;
        }

        public Dictionary<string, Address> Extract(School school)
        {
            if (Has(school))
            {
                List<Address> all = _Extract(school);
                Dictionary<string, Address> uniqueAddresses = new Dictionary<string, Address>();

                foreach (Address address in all)
                {
                    // The first address seen for an Id is kept and later ones with that Id are
                    // dropped, so [A(id 1), B(id 1), C(id 2)] gives {1: A, 2: C}.
                    if (!uniqueAddresses.ContainsKey(address.Id))
                    {
                        uniqueAddresses.Add(address.Id, address);
                    }
                }

                return uniqueAddresses;
            }
            else
            {
                throw new NotAvailableException();
            }
        }
    }
}
