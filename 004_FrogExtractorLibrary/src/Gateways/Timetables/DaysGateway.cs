/*
 * Defines the availability gate for extracting timetable days. Subclasses say whether days exist
 * and how to read them, and this class adds the end point rule. Extract returns the subclass's
 * list only after Has passes, otherwise it throws NotAvailableException.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FrogExtractorLibrary.Settings;
using FrogExtractorLibrary.Data.Timetables;

namespace FrogExtractorLibrary.Gateways.Timetables
{
    public abstract class DaysGateway
    {
        protected abstract bool _Has();

        protected abstract List<Day> _Extract(School school);

        public bool Has(School school)
        {
            if (school.EndPoint == EndPoint.IAmLearning)
            {
                return false;
            }

            return _Has();
        }

        /// <summary>
        /// Counts by calling _Extract directly, so it skips the end point check in Has.
        /// </summary>
        public int Test(School school)
        {
            return _Extract(school).Count();
        }

        public List<Day> Extract(School school)
        {
            if (Has(school))
            {
                return _Extract(school);
            }

            throw new NotAvailableException();
        }
    }

}
