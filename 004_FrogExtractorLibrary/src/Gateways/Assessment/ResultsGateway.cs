/*
 * Base class for gateways that fetch assessment results, either the latest set or those within a
 * date range, with subclasses supplying the data and availability hooks. Each public Extract
 * method calls its hook only when the matching Has check passes, and otherwise throws
 * NotAvailableException.
 */
using FrogExtractorLibrary.Data.Admin;
using FrogExtractorLibrary.Data.Assessment;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Gateways.Assessment
{
    public abstract class ResultsGateway
    {
        protected abstract bool _HasLatest();
        protected abstract bool _HasByDates();

        protected abstract List<Result> _ExtractLatest(School school);
        protected abstract List<Result> _ExtractByDates(School school, DateTime from, DateTime to);

        public bool HasLatest(School school)
        {
            if (school.EndPoint == EndPoint.IAmLearning)
            {
                return false;
            }

            // All three must hold: a non-IAmLearning endpoint, HasPep true and the subclass flag;
            // && skips _HasLatest when HasPep is false.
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

        public int TestLatest(School school)
        {
            return _ExtractLatest(school).Count();
        }

        public int TestByDates(School school)
        {
            // Probes the last seven days up to now and skips HasByDates, so it reaches the
            // subclass even when extraction would be refused.
            return _ExtractByDates(school, DateTime.Now.AddDays(-7), DateTime.Now).Count();
        }

        public List<Result> ExtractLatest(School school)
        {
            if(HasLatest(school))
            {
                return _ExtractLatest(school);
            }

            throw new NotAvailableException();
        }

        public List<Result> ExtractByDates(School school, DateTime from, DateTime to)
        {
            if (HasByDates(school))
            {
                return _ExtractByDates(school, from, to);
            }

            throw new NotAvailableException();
        }

    }
}
