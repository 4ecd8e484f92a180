/*
 * Abstract base for timetable Instance records. Has rejects IAmLearning endpoints and otherwise
 * defers to _Has, with no HasPep requirement. Extract returns the subclass list only when Has
 * passes, and otherwise throws NotAvailableException.
 */
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Timetables;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Timetables
{
    public abstract class InstanceGateway
    {
        protected abstract bool _Has();

        protected abstract List<Instance> _Extract(School school);

        public bool Has(School school)
        {
            if (school.EndPoint == EndPoint.IAmLearning)
            {
                return false;
            }

            return _Has();
        }

        /// <summary>
        /// Counts without the endpoint check.
        /// </summary>
        public int Test(School school)
        {
            return _Extract(school).Count();
        }

        public List<Instance> Extract(School school)
        {
            if (Has(school))
            {
                return _Extract(school);
            }

            throw new NotAvailableException();
        }
    }
}
