/*
 * Abstract base for timetable Period records. Has rejects IAmLearning endpoints and otherwise asks
 * the subclass. Extract keys the subclass list by Period.Id, keeping the first entry for each id.
 * It then fills in missing numbers: any period whose Number is 1 or less is renumbered from digits
 * in its Name. Test counts the raw list without checks or renumbering.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using FrogExtractorLibrary.Data.Timetables;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Timetables
{
    public abstract class PeriodsGateway
    {
        protected abstract bool _Has();

        protected abstract List<Period> _Extract(School school);

        public bool Has(School school)
        {
            if (school.EndPoint == EndPoint.IAmLearning)
            {
                return false;
            }

            return _Has();
        }

        public int Test(School school)
        {
            return _Extract(school).Count();
        }

        public Dictionary<string, Period> Extract(School school)
        {
            if (Has(school))
            {
                Dictionary<string, Period> periods = AddToDictionary(_Extract(school));

                foreach (Period period in periods.Values)
                {
                    // Only a Number of 1 or less is treated as unset, so larger values from the
                    // subclass are left alone.
                    if (period.Number <= 1)
                    {
                        try
                        {
                            // The pattern matches the last run of digits in the name. For example,
                            // "Period 3" gives 3 and "P2 Lab 5" gives 5, because the lookahead
                            // rejects any digits that have more digits after them.
                            period.Number = int.Parse(Regex.Match(period.Name, @"(\d+)(?!.*\d)").Value, NumberFormatInfo.InvariantInfo);
                        }
                        catch
                        {
                            // A name with no digits yields an empty match, which int.Parse
                            // rejects, so a period that arrived numbered 1 with a name such as
                            // "Registration" ends up as 0.
                            period.Number = 0;
                        }
                    }
                }

                return periods;
            }

            throw new NotAvailableException();
        }

        /// <summary>
        /// The first Period per Id is kept and later duplicates are skipped, so renumbering runs
        /// once per distinct Id.
        /// </summary>
        private Dictionary<string, Period> AddToDictionary(List<Period> periods)
        {
            Dictionary<string, Period> dictionary = new Dictionary<string, Period>();

            foreach (Period period in periods)
            {
                if (!dictionary.ContainsKey(period.Id))
                {
                    dictionary.Add(period.Id, period);
                }
            }

            return dictionary;
        }
    }
}
