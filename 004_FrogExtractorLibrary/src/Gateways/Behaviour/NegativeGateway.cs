/*
 * Abstract base for fetching Negative records in two ways, the latest set or a date range, and
 * each way has its own availability check. Subclasses supply the four underscore members. Both
 * public Has methods reject IAmLearning endpoints and require school.HasPep() before asking the
 * subclass. Each Extract method calls its matching underscore extractor only when its own Has
 * method passes, and otherwise throws NotAvailableException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Behaviours;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Behaviour
{
    public abstract class NegativeGateway
    {
        protected abstract bool _HasLatest();

        protected abstract bool _HasByDates();

        protected abstract List<Negative> _ExtractLatest(School school);

        protected abstract List<Negative> _ExtractByDates(School school, DateTime from, DateTime to);

        public bool HasLatest(School school)
        {
            if (school.EndPoint == EndPoint.IAmLearning)
            {
                return false;
            }

            return school.HasPep() && _HasLatest();
        }

        public bool HasByDates(School school)
        {
            if (school.EndPoint == EndPoint.IAmLearning)
            {
                return false;
            }

            return school.HasPep() && _HasByDates();
        }

        /// <summary>
        /// Both Test methods skip the availability checks, call the subclass extractor directly and
        /// keep only the count.
        /// </summary>
        public int TestLatest(School school)
        {
            return _ExtractLatest(school).Count();
        }

        public int TestByDates(School school)
        {
            // Uses a fixed window from seven days before the current local time up to now. A call
            // at noon therefore covers noon seven days earlier through this moment.
            return _ExtractByDates(school, DateTime.Now.AddDays(-7), DateTime.Now).Count();
        }

        public List<Negative> ExtractLatest(School school)
        {
            if (HasLatest(school))
            {
                return _ExtractLatest(school);
            }

            throw new NotAvailableException();
        }

        /// <summary>
        /// The from and to values reach the subclass exactly as given. Nothing here orders or
        /// checks them.
        /// </summary>
        public List<Negative> ExtractByDates(School school, DateTime from, DateTime to)
        {
            if (HasByDates(school))
            {
                return _ExtractByDates(school, from, to);
            }

            throw new NotAvailableException();
        }

    }
}
