/*
 * Base class for gateways that read academic years for a school; subclasses supply the raw list
 * through _Extract and the availability flag through _Has. Extract checks availability and then
 * keys the years by Id, while Current finds the year spanning the present moment and caches it per
 * school Guid.
 */
using System;
using System.Collections.Generic;
using FrogExtractorLibrary.Data.Admin;
using FrogExtractorLibrary.Settings;

namespace FrogExtractorLibrary.Gateways.Admin
{
    public abstract class AcademicYearsGateway
    {
        /// <summary>
        /// Per-school cache kept for the life of this gateway instance and never cleared, so a
        /// cached year is returned even after its end date passes.
        /// </summary>
        Dictionary<Guid, AcademicYear> current = new Dictionary<Guid, AcademicYear>();

        protected abstract bool _Has();
        protected abstract List<AcademicYear> _Extract(School school);
        
        public bool Has(School school)
        {
            if (school.EndPoint == EndPoint.IAmLearning)
            {
                return false;
            }

            return _Has();
        }

        /// <summary>
        /// Counts raw rows and skips Has, so it runs even for IAmLearning schools.
        /// </summary>
        public int Test(School school)
        {
            return _Extract(school).Count;
        }

        public Dictionary<string, AcademicYear> Extract(School school)
        {
            if (Has(school))
            {
                return AddToDictionary(_Extract(school));
            }

            throw new NotAvailableException();
        }

        Dictionary<string, AcademicYear> AddToDictionary(List<AcademicYear> academic_years)
        {
            Dictionary<string, AcademicYear> dictionary = new Dictionary<string, AcademicYear>();

            foreach (AcademicYear year in academic_years)
            {
                // On duplicate Ids the first year in list order is kept and later ones are
                // dropped.
                if(!dictionary.ContainsKey(year.Id))
                {
                    dictionary.Add(year.Id, year);
                }                
            }

            return dictionary;
        }

        public AcademicYear Current(School school)
        {
            if(!current.ContainsKey(school.Guid))
            {
                foreach (AcademicYear year in _Extract(school))
                {
                    // Both bounds are inclusive; if no year matches, nothing is cached and the
                    // exception below is thrown, so every later call extracts again.
                    if (year.StartDate <= DateTime.Now && year.EndDate >= DateTime.Now)
                    {
                        current[school.Guid] = year;
                        return year;
                    }
                }
            }
            else
            {
                return current[school.Guid];
            }

            throw new Exception("No Current Year Set");
        }
        
    }

}
