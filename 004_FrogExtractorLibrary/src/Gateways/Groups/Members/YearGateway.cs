/*
 * Abstract base for Year membership records. Has delegates entirely to _Has with no endpoint
 * check. Extract returns the subclass list as built, or throws NotAvailableException, and Test
 * returns its count regardless of Has.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Groups.Members;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Groups.Members
{
    public abstract class YearGateway
    {
        protected abstract bool _Has();
        protected abstract List<Year> _Extract(School school);
        public bool Has(School school)
        {
            return _Has();
        }
        public int Test(School school)
        {
            return _Extract(school).Count();
        }
        public List<Year> Extract(School school)
        {
            if (Has(school))
            {
                return _Extract(school);

            }
            throw new NotAvailableException();
        }
    }
}
