/*
 * Abstract base for house membership records. Has and Extract both defer to the subclass, and
 * Extract throws NotAvailableException when _Has is false. The list comes back as the subclass
 * built it, with no deduplication by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Groups.Members;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Groups.Members
{
    public abstract class HouseGateway
    {
        protected abstract bool _Has();
        protected abstract List<House> _Extract(School school);
        public bool Has(School school)
        {
            return _Has();
        }
        public int Test(School school)
        {
            return _Extract(school).Count();
        }
        public List<House> Extract(School school)
        {
            if (Has(school))
            {
                return _Extract(school);

            }
            throw new NotAvailableException();
        }
    }
}
