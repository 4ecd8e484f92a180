/*
 * Abstract base for timetable Lesson records. Has returns false for IAmLearning endpoints and
 * otherwise asks the subclass. Extract returns the subclass list only after Has succeeds, and
 * otherwise throws NotAvailableException.
 */
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Timetables;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Timetables
{
    public abstract class LessonsGateway
    {
        protected abstract bool _Has();

        protected abstract List<Lesson> _Extract(School school);

        public bool Has(School school)
        {
            if (school.EndPoint == EndPoint.IAmLearning)
            {
                return false;
            }

            return _Has();
        }

        /// <summary>
        /// Calls the subclass directly and counts its result, skipping the endpoint check.
        /// </summary>
        public int Test(School school)
        {
            return _Extract(school).Count();
        }

        public List<Lesson> Extract(School school)
        {
            if (Has(school))
            {
                return _Extract(school);
            }

            throw new NotAvailableException();
        }
    }
}
