/*
 * Abstract base for fetching Positive records either as the latest set or for a date range, with a
 * separate availability check for each. The public HasLatest and HasByDates return false for
 * IAmLearning endpoints and otherwise need school.HasPep() and the subclass answer. ExtractLatest
 * and ExtractByDates run the matching subclass extractor only after their own check succeeds, and
 * otherwise throw NotAvailableException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Behaviours;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Behaviour
{
    public abstract class PositiveGateway
    {
        protected abstract bool _HasLatest();

        protected abstract bool _HasByDates();

        protected abstract List<Positive> _ExtractLatest(School school);

        protected abstract List<Positive> _ExtractByDates(School school, DateTime from, DateTime to);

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
        /// Calls the subclass directly with no endpoint or PEP check, so it can count records that
        /// Extract would refuse.
        /// </summary>
        public int TestLatest(School school)
        {
            return _ExtractLatest(school).Count();
        }

        public int TestByDates(School school)
        {
            // The window is the seven days ending at DateTime.Now, taken twice, so the two ends
            // can differ by a few ticks.
            return _ExtractByDates(school, DateTime.Now.AddDays(-7), DateTime.Now).Count();
        }

        public List<Positive> ExtractLatest(School school)
        {
            if (HasLatest(school))
            {
                return _ExtractLatest(school);
            }

            throw new NotAvailableException();
        }

        public List<Positive> ExtractByDates(School school, DateTime from, DateTime to)
        {
            if (HasByDates(school))
            {
                return _ExtractByDates(school, from, to);
            }

            throw new NotAvailableException();
        }
    }
}
