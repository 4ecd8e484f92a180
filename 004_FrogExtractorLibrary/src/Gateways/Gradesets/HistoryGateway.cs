/*
 * Abstract base for History extraction, open only to Frog3 and FrogOS endpoints. Extract checks
 * Has, pulls the subclass list and keys it by History.Id through AddToDictionary, so callers look
 * entries up by id. Test counts the raw list without any check, so duplicates are counted there.
 */
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Gradesets;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Gradesets
{
    public abstract class HistoryGateway
    {
        protected abstract bool _Has();

        protected abstract List<History> _Extract(School school);

        public bool Has(School school)
        {
            switch (school.EndPoint)
            {
                // Frog3, the default EndPoint value, is treated the same as FrogOS.
                case EndPoint.Frog3:
                case EndPoint.FrogOS:
                    return _Has();

                default:
                    return false;
            }
            
        }

        public int Test(School school)
        {
            return _Extract(school).Count();
        }

        public Dictionary<string, History> Extract(School school)
        {
            if (Has(school))
            {
                return AddToDictionary(_Extract(school));
            }

            throw new NotAvailableException();
        }

        /// <summary>
        /// Keeps the first History seen for each Id and drops later ones. For example, ids A, B, A
        /// give two entries, with the first A kept. A null Id makes the dictionary throw
        /// ArgumentNullException.
        /// </summary>
        private Dictionary<string, History> AddToDictionary(List<History> histories)
        {
            Dictionary<string, History> dictionary = new Dictionary<string, History>();

            foreach (History history in histories)
            {
                if (!dictionary.ContainsKey(history.Id))
                {
                    dictionary.Add(history.Id, history);
                }
            }

            return dictionary;
        }
    }
}
