/*
 * Loads, caches and saves school settings as one XML file per school under the installation's
 * Schools folder. Read deserializes a school on first request, starts its API server and caches it
 * by guid; later reads reuse the cached object but still re-apply required custom settings,
 * refresh it through the controller and reload its test cache. Save writes the file and replaces
 * the cache entry, so later reads return the saved instance. Create builds a school in memory
 * only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using System.Security.Cryptography;
using FrogExtractorLibrary;
using FrogExtractorLibrary.Diagnostics;

namespace FrogExtractorLibrary.Settings.Schools
{
    public class SchoolsGateway
    {

        private static SchoolsGateway instance;
        private Controller controller;
        /// <summary>
        /// Schools by guid; once an entry exists, Read no longer goes to disk for that guid, so
        /// changes made to the file elsewhere are not seen.
        /// </summary>
        private Dictionary<Guid, School> cache = new Dictionary<Guid, School>();

        private SchoolsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Provides a single instance for this gateway.
        /// </summary>
        public static SchoolsGateway Instance(Controller controller)
        {
            if (SchoolsGateway.instance == null)
            {
                SchoolsGateway.instance = new SchoolsGateway(controller);
            }
            return SchoolsGateway.instance;
        }

        public bool SchoolExists(Guid guid)
        {
            // Checks the file on disk only, so a school from Create that has not been saved
            // reports false.
            return File.Exists(this.SettingsPath(guid));
        }

        public School Create(string name, string description)
        {
            controller.Logs().LogDebug(null, "Creating school.");

            School school = new School(name, description);

            // Add any custom properties that are required.
            school.Settings.Customs.CreateRequiredSettings(controller.CustomSettings());

            controller.Logs().LogDebug(null, "Created GUID - " + school.Guid);
            controller.Logs().LogDebug(null, "Saving");
            // The returned school has not been written to disk or added to the cache; Save does
            // both.
            return school;
        }

        public void InitApiServer(School school)
        {
            controller.Logs().LogDebug(school, "InitApiServer: " + controller.OAuthPublicKey());
            school.InitApiServer(controller.OAuthPublicKey(), controller.OAuthSecretKey());
        }

        /// <summary>
        /// Reads the school for the given guid.
        /// </summary>
        public School Read(Guid guid)
        {
            controller.Logs().LogDebug(null, "Reading settings for - " + guid);
            School school;
            if (cache.ContainsKey(guid))
            {
                controller.Logs().LogDebug(null, "Settings in cache.");
                school = cache[guid];
            }
            else
            {
                controller.Logs().LogDebug(null, "Settings not in cache.");
                // A missing file or Schools folder makes StreamReader throw FileNotFoundException
                // or DirectoryNotFoundException; SchoolExists can be checked first when the guid
                // may be unknown.
                using (Stream stream = new StreamReader(SettingsPath(guid)).BaseStream)
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(School));
                    school = (School)serializer.Deserialize(stream);
                }
                InitApiServer(school);
                // Keyed by the guid stored in the file, not the one requested; the API server is
                // started only on this first load, not for cached reads.
                cache.Add(school.Guid, school);
            }

            // Add any custom properties that are required.
            school.Settings.Customs.CreateRequiredSettings(controller.CustomSettings());

            school.RefreshPep(controller);

            // Also, see if the test cache is set up for this school and if not set it up and save it.
            string cacheDir = Path.Combine(controller.InstallationPath(), "Cache");

            // The Cache folder is created on demand under the installation path, so the first read
            // on a fresh install still finds somewhere to put the test cache.
            if (!Directory.Exists(cacheDir))
            {
                Directory.CreateDirectory(cacheDir);
            }

            // E.g. a school with guid g gets the file g_test.xml inside the Cache folder.
            string path = Path.Combine(cacheDir, school.Guid + "_test.xml");

            // A missing test cache is created empty and saved first, so the Load below always has
            // a file to read.
            if (!File.Exists(path))
            {
                new TestCache(path).Save();
            }

            school.TestCache = TestCache.Load(path);

            return school;
        }

        /// <summary>
        /// Reads the schools for the given guids and returns all cached schools.
        /// </summary>
        public School[] Read(Guid[] guids)
        {
            foreach (Guid guid in guids)
            {
                Read(guid);
            }
            // Returns every cached school, including ones read or saved earlier whose guids were
            // not in the argument.
            return cache.Values.ToArray<School>();
        }

        public void Save(School school)
        {
            if (!SchoolDirectory().Exists)
            {
                Directory.CreateDirectory(SchoolDirectory().FullName);
            }
            controller.Logs().LogDebug(null, "Saving settings.");
            // FileMode.Create overwrites any existing file for this guid.
            using (FileStream fs = new FileStream(SettingsPath(school.Guid), System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                XmlSerializer serializer = new XmlSerializer(typeof(School));
                serializer.Serialize(fs, school);
            }

            // Update the cache.
            cache.Remove(school.Guid);
            // Removing first keeps Dictionary.Add from throwing when the guid is already cached;
            // removing an absent key does nothing.
            cache.Add(school.Guid, school);
        }

        private DirectoryInfo SchoolDirectory()
        {
            // Plain concatenation, so InstallationPath must end with a separator: "/opt/app/"
            // gives "/opt/app/Schools/", and SettingsPath then appends the guid and ".xml".
            return new DirectoryInfo(controller.InstallationPath() + "Schools/");
        }

        private string SettingsPath(Guid guid)
        {
            return SchoolDirectory().ToString() + guid.ToString() + ".xml";
        }

    }
}
