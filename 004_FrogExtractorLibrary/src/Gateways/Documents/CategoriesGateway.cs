/*
 * Abstract base for reading Category lists. Only a school whose EndPoint is FrogOS reaches the
 * subclass _Has, and every other endpoint gets false. Extract throws NotAvailableException unless
 * Has passes, while Test counts without any check.
 */
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Documents;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Documents
{
    public abstract class CategoriesGateway
    {
        protected abstract bool _Has();

        protected abstract List<Category> _Extract(School school);

        public bool Has(School school)
        {
            // Frog3 is not accepted here, although the gradeset gateways accept it.
            if (school.EndPoint == EndPoint.FrogOS)
            {
                return _Has();
            }

            return false;
        }

        public int Test(School school)
        {
            return _Extract(school).Count();
        }

        public List<Category> Extract(School school)
        {
            if (Has(school))
            {
                return _Extract(school);
            }

            throw new NotAvailableException();
        }

    }
}
