/*
 * Abstract base for Grade extraction. Has admits only Frog3 and FrogOS endpoints and then defers
 * to the subclass _Has. Extract returns the subclass list only after that check, and otherwise
 * throws NotAvailableException. Test counts the list without checking.
 */
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Gradesets;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Gradesets
{
    public abstract class GradesGateway
    {
        protected abstract bool _Has();

        protected abstract List<Grade> _Extract(School school);

        public bool Has(School school)
        {
            switch(school.EndPoint)
            {
                // Frog3, the default EndPoint value, is treated the same as FrogOS.
                case EndPoint.Frog3:
                case EndPoint.FrogOS:
                    return _Has();

                // Any other endpoint, IAmLearning included, reports grades as unavailable without
                // consulting the subclass.
                default:
                    return false;
            }
            
        }

        /// <summary>
        /// Skips the endpoint check.
        /// </summary>
        public int Test(School school)
        {
            return _Extract(school).Count();
        }

        public List<Grade> Extract(School school)
        {
            if (Has(school))
            {
                return _Extract(school);
            }

            throw new NotAvailableException();
        }
    }
}
