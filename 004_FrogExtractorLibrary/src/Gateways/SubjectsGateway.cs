/*
 * Base for subject sources with two variants, active and full, each with its own subclass flag and
 * raw list. For each variant, Has passes the subclass flag through and Test counts the raw list
 * without that check. Extract checks the flag and then keys the list by Id. No end point test is
 * made, so the school matters only to the subclass extraction calls.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FrogExtractorLibrary.Gateways
{
    public abstract class SubjectsGateway
    {
        #region Validator methods
        protected abstract bool _HasActive();
        protected abstract bool _HasFull();
        #endregion

        #region endpoint methods
        protected abstract List<Subject> _ExtractActive(School school);
        protected abstract List<Subject> _ExtractFull(School school);
        #endregion

        public bool HasActive(School school)
        {
            return _HasActive();
        }

        public bool HasFull(School school)
        {
            return _HasFull();
        }

        public int TestActive(School school)
        {
            return _ExtractActive(school).Count();
        }

        public int TestFull(School school)
        {
            return _ExtractFull(school).Count();
        }

        public Dictionary<string, Subject> ExtractActive(School school)
        {
            // Each Extract checks only its own variant's flag, so ExtractActive can succeed while
            // ExtractFull throws.
            if (HasActive(school))
            {
                return AddToDictionary(_ExtractActive(school));
            }
            else
            {
                throw new NotAvailableException();
            }
        }

        public Dictionary<string, Subject> ExtractFull(School school)
        {
            if (HasFull(school))
            {
                return AddToDictionary(_ExtractFull(school));
            }
            else
            {
                throw new NotAvailableException();
            }
        }

        private Dictionary<string, Subject> AddToDictionary(List<Subject> subjects)
        {
            var dict = new Dictionary<string, Subject>();

            foreach (var subject in subjects)
            {
                // Keeps the first subject per Id; [S1(id 1), S2(id 1), S3(id 4)] yields {1: S1, 4:
                // S3}.
                if (!dict.ContainsKey(subject.Id))
                {
                    dict.Add(subject.Id, subject);
                }
            }

            return dict;
        }
    }
}
