using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FrogExtractorLibrary.Settings
{
    /// <summary>
    /// Xml caches container
    /// </summary>
    [XmlRootAttribute("Caches")]
    public class SchoolSettingsDocumentsCaches : List<SchoolSettingsDocumentsCache>
    {
        /// <summary>
        /// Get appropriate cache info object
        /// </summary>
        /// <param name="year_id"></param>
        /// <param name="category_id"></param>
        /// <returns></returns>
        public SchoolSettingsDocumentsCache GetByYearAndCategory(string year_id, string category_id)
        {
            SchoolSettingsDocumentsCache res  = null;

            foreach (SchoolSettingsDocumentsCache cache in this)
            {
                // check if year and category id match
                if ((cache.YearId == year_id) && (cache.CategoryId == category_id))
                {
                    return cache;
                }
            }
            // No entry matches, so one is created and added with DateTime.MinValue, meaning never
            // extracted. A lookup therefore grows the list, and later calls for the same pair
            // return this same object rather than a duplicate.
            res = new SchoolSettingsDocumentsCache();
            res.YearId = year_id;
            res.CategoryId = category_id;
            res.LastExtract = DateTime.MinValue;
            Add(res);
            return res;
        }

        /// <summary>
        /// Get appropriate cache info object by years and categories list
        /// </summary>
        /// <param name="years"></param>
        /// <param name="categories"></param>
        /// <returns></returns>
        public SchoolSettingsDocumentsCache GetByYearsAndCategories(List<string> years, List<string> categories)
        {
            SchoolSettingsDocumentsCache res  = null;
            SchoolSettingsDocumentsCache item = null;

            foreach (string year in years)
            {
                foreach (string category in categories)
                {
                    item = GetByYearAndCategory(year, category);
                    // The first pair found seeds the result. With empty years or categories the
                    // loops never run and null is returned.
                    if (res == null)
                    {
                        res = item;
                    }
                    else
                    {
                        // The oldest LastExtract wins so a run covering several pairs starts from
                        // the earliest point any of them needs. Example: dates of 1 March and 10
                        // March give 1 March, and any never-extracted pair gives MinValue.
                        if (item.LastExtract < res.LastExtract)
                        {
                            res = item;
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Get appropriate cache info object for specific category based on any year
        /// </summary>
        /// <param name="category_id"></param>
        /// <returns></returns>
        public SchoolSettingsDocumentsCache GetByCategoryForAllYears(string category_id)
        {
            // "all" is the year key that UpdateYearsAndCategories also writes when given no years,
            // so the two stay in step.
            return GetByYearAndCategory("all", category_id);
        }

        /// <summary>
        /// Get appropriate cache info object for categories based on any year
        /// </summary>
        /// <param name="categories"></param>
        /// <returns></returns>
        public SchoolSettingsDocumentsCache GetByCategoriesForAllYears(List<string> categories)
        {
            return GetByYearsAndCategories(new List<string> { "all" }, categories);
        }

        /// <summary>
        /// Update years and categories with new date
        /// </summary>
        /// <param name="last_extract"></param>
        /// <param name="years"></param>
        /// <param name="categories"></param>
        public void UpdateYearsAndCategories(DateTime last_extract, List<string> years, List<string> categories)
        {
            // No years means the "all" year key, which the ForAllYears getters read back.
            if (years.Count == 0)
            {
                years = new List<string>{ "all" };
            }
            foreach (string year in years)
            {
                // An empty categories list updates nothing.
                foreach (string category in categories)
                {
                    SchoolSettingsDocumentsCache cache = GetByYearAndCategory(year, category);
                    // Pairs not yet cached are created by the lookup, so every requested pair ends
                    // with this date.
                    cache.LastExtract = last_extract;
                }
            }
        }
    }

    /// <summary>
    /// Cache info container
    /// </summary>
    [XmlRootAttribute("Cache")]
    public class SchoolSettingsDocumentsCache
    {
        public SchoolSettingsDocumentsCache()
        {
            // Defaults cover elements missing from the XML, and XmlSerializer needs this
            // parameterless constructor.
            YearId      = String.Empty;
            CategoryId  = String.Empty;
            LastExtract = DateTime.MinValue;
        }

        [XmlElement("YearId")]
        public string YearId
        { get; set; }

        [XmlElement("CategoryId")]
        public string CategoryId
        { get; set; }

        [XmlElement("LastExtract")]
        public DateTime LastExtract
        { get; set; }
    }
}
