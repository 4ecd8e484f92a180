/*
 * Gradeset sources: Extract requires the end point test and the subclass flag to pass, then keys
 * the subclass list by Id. Test counts the raw list with no availability check. History and grades
 * lookups are separate sub-gateways supplied by the subclass.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Gateways.Gradesets;
using FrogExtractorLibrary.Settings;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Gateways
{
    /// <summary>
    /// Base for gradeset sources, offered on both Frog3 and FrogOS endpoints.
    /// </summary>
    public abstract class GradesetsGateway
    {
        #region validator methods
        protected abstract bool _Has();
        #endregion
        #region endpoint methods
        protected abstract List<Gradeset> _Extract(School school);
        #endregion

        public bool Has(School school)
        {
            // Any other end point gives false without calling _Has, because && short-circuits.
            return (school.EndPoint == EndPoint.Frog3 ||
                school.EndPoint == EndPoint.FrogOS) && _Has();
        }

        public int Test(School school)
        {
            return _Extract(school).Count();
        }

        public Dictionary<string, Gradeset> Extract(School school)
        {
            if (Has(school))
            {
                return AddToDictionary(_Extract(school));
            }
            else
            {
                throw new NotAvailableException();
            }
        }

        private Dictionary<string, Gradeset> AddToDictionary(List<Gradeset> gradesets)
        {
            var dict = new Dictionary<string, Gradeset>();

            foreach (var gradeset in gradesets)
            {
                // Keeps the first gradeset for each Id, so a repeated Id makes the dictionary
                // smaller than Test's count; e.g. ids [a, a, b] give a count of 3 but 2 keys.
                if (!dict.ContainsKey(gradeset.Id))
                {
                    dict.Add(gradeset.Id, gradeset);
                }
            }

            return dict;
        }

        /* SUB GATEWAYS */
        public abstract HistoryGateway History();
        public abstract GradesGateway Grades();
    }
}
