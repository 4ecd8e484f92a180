/*
 * Abstract base for Year groups. Has defers to the subclass, and Extract keys the subclass list by
 * Year.Id, keeping the first entry for each id. The class also offers ParseYearFromString, a
 * helper that pulls a year number out of text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FrogExtractorLibrary.Data.Groups;
using FrogExtractorLibrary.Settings;
using System.Text.RegularExpressions;

namespace FrogExtractorLibrary.Gateways.Groups
{
    public abstract class YearGateway
    {
        protected abstract bool _Has();
        protected abstract List<Year> _Extract(School school);
        public bool Has(School school)
        {
            return _Has();
        }
        public int Test(School school)
        {
            return _Extract(school).Count();
        }
        public Dictionary<string, Year> Extract(School school)
        {
            if (Has(school))
            {
                return AddToDictionary(_Extract(school));

            }
            throw new NotAvailableException();
        }
        /// <summary>
        /// The first Year per Id wins. Repeated Ids are skipped, which keeps Add from throwing.
        /// </summary>
        private Dictionary<string, Year> AddToDictionary(List<Year> years)
        {
            Dictionary<string, Year> dictionary = new Dictionary<string, Year>();

            foreach (Year year in years)
            {
                if (!dictionary.ContainsKey(year.Id))
                {
                    dictionary.Add(year.Id, year);
                }
            }
            return dictionary;

        }
        /// <summary>
        /// Parses the first run of digits in value. For example, "Year 10" gives 10 and "Y7-8"
        /// gives 7. Text with no digits, or a digit run too large for int, returns 0. A null value
        /// makes Regex.Match throw ArgumentNullException.
        /// </summary>
        public int ParseYearFromString(string value)
        {
            int year = 0;
            int.TryParse(Regex.Match(value, @"\d+").Value, out year);

            return year;
        }
    }
}
