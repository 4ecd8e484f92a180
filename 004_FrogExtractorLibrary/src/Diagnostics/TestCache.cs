using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FrogExtractorLibrary.Diagnostics
{
    /// <summary>
    /// Class to cache test results
    /// </summary>
    [XmlRoot( ElementName = "TestCache" )]
    public class TestCache
    {
        private string path;
        private static object fileLock = new object();

        /// <summary>
        /// Default constructor
        /// </summary>
        public TestCache()
        {
            Cache = new List<TestCacheItem>();
        }

        /// <summary>
        /// Constructor taking a path to store cache file
        /// </summary>
        /// <param name="path">Path to store cache file</param>
        public TestCache( string path ) : this()
        {
            this.path = path;
        }

        /// <summary>
        /// The cache of test statistics
        /// </summary>
        [XmlArray( ElementName = "Caches" )]
        [XmlArrayItem( ElementName = "Cache" )]
        public List<TestCacheItem> Cache { get; set; }

        /// <summary>
        /// Loads a cache file.  If no cache file exists then one is created.
        /// </summary>
        /// <param name="path">Path to the cache file to load.</param>
        /// <returns>>TestCache: The cache file, was loaded and deserialised</returns>
        public static TestCache Load( string path )
        {
            // The lock is static, so every TestCache instance in the process shares it. Load and
            // Save on any path therefore never run at the same time within this process.
            lock ( fileLock )
            {
                // XmlSerializer only needs the public parameterless constructor and the public
                // Cache property. The private path field is not written to the file, so it is set
                // again after reading.
                var serializer = new XmlSerializer( typeof( TestCache ) );
                if ( System.IO.File.Exists( path ) )
                {
                    // If the file is deleted between the Exists check and this open, FileMode.Open
                    // throws FileNotFoundException, which is not caught here.
                    using ( var reader = new System.IO.FileStream( path, System.IO.FileMode.Open ) )
                    using ( var xmlReader = System.Xml.XmlReader.Create( reader, new System.Xml.XmlReaderSettings { DtdProcessing = System.Xml.DtdProcessing.Prohibit, XmlResolver = null } ) )
                    {
                        // DTDs are prohibited and there is no resolver, so the reader never
                        // fetches or expands external entities from the cache file.
                        try
                        {
                            // Malformed or mismatched XML makes Deserialize throw
                            // InvalidOperationException. It is caught below, and control falls
                            // through to the delete and rebuild path.
                            var testcache = (TestCache)serializer.Deserialize( xmlReader );
                            // The path is restored here because it was never part of the
                            // serialised data. Without this line, a later Save would have no file
                            // to write to.
                            testcache.path = path;
                            return testcache;
                        }
                        catch ( InvalidOperationException )
                        {
                        }
                    }
                }

                //Either the file doesn't exist or it's corrupted..
                if ( System.IO.File.Exists( path ) )
                {
                    // A corrupt file is discarded rather than repaired, so every cached value in
                    // it is lost. The next Save writes a fresh file.
                    System.IO.File.Delete( path );
                }
                // The caller always gets a usable cache bound to the path, either loaded or empty.
                // Load never returns null.
                return new TestCache( path );
            }
        }

        /// <summary>
        /// Push a cache item to this cache
        /// </summary>
        /// <param name="name">Name of item to store</param>
        /// <param name="value">Value of item to store</param>
        public void Push( string name, string value )
        {
            // Only the first item with a matching name is updated. If an item with the same name
            // was added twice, the later one is never reached.
            foreach ( var item in Cache )
            {
                if ( item.Name == name )
                {
                    // This keeps at most ten values per name. With ten stored, index 0 (the
                    // oldest) is dropped and the new value is appended, leaving ten again. With
                    // nine stored, nothing is dropped and the count becomes ten.
                    if ( item.Items.Count > 9 )
                    {
                        item.Items.RemoveAt( 0 );
                    }
                    item.Items.Add( value );
                    return;
                }
            }
            // A new name starts an item holding this value as its only entry.
            Cache.Add( new TestCacheItem( name, value ) );
        }

        /// <summary>
        /// Checks if a cached item exists
        /// </summary>
        /// <param name="name">Name of the cached item</param>
        /// <returns>bool: Item exists in cache</returns>
        public bool Has( string name )
        {
            // Names are compared with ordinal, case-sensitive string equality. "Test" and "test"
            // are different items.
            foreach ( var item in Cache )
            {
                if ( item.Name == name )
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get a cached item
        /// </summary>
        /// <param name="name">Name of the cached item to get</param>
        /// <returns>List (strings): The cached item (format same as pushed)</returns>
        /// <exception cref="KeyNotFoundException">If requested item doesn't exist</exception>
        public List<string> Get( string name )
        {
            // The same first-match rule as Push applies, so Get and Push always act on the same
            // item for a name.
            foreach ( var item in Cache )
            {
                if ( item.Name == name )
                {
                    // This returns the live list, not a copy. Changing it changes the cache and
                    // what the next Save writes.
                    return item.Items;
                }
            }
            // Call Has first to avoid this exception when a name may be absent.
            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Saves the cache file
        /// </summary>
        public void Save()
        {
            lock ( fileLock )
            {
                var serializer = new XmlSerializer( typeof( TestCache ) );
                // FileMode.Create truncates an existing file, so the whole cache is rewritten each
                // time. A failure part-way through can leave a partial file, which Load then
                // treats as corrupt.
                using ( var writer = new System.IO.FileStream( path, System.IO.FileMode.Create ) )
                {
                    serializer.Serialize( writer, this );
                }
            }
        }
    }

    /// <summary>
    /// Class to define a cache item
    /// </summary>
    [XmlRoot( ElementName = "Cache" )]
    public class TestCacheItem
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TestCacheItem()
        {
            // XmlSerializer builds items through this parameterless constructor before filling
            // them from the file. Name starts empty and Items starts as an empty list, never null.
            Name = string.Empty;
            Items = new List<string>();
        }

        /// <summary>
        /// Constructor taking name and first item
        /// </summary>
        /// <param name="name">Name of the item</param>
        /// <param name="firstItem">First item to  add to cache</param>
        public TestCacheItem( string name, string firstItem ) : this()
        {
            Name = name;
            // An item made this way always holds exactly one value to begin with.
            Items.Add( firstItem );
        }

        /// <summary>
        /// Name of the item
        /// </summary>
        /// <value>
        /// Item name
        /// </value>
        [XmlAttribute( AttributeName = "Name" )]
        public string Name { get; set; }

        /// <summary>
        /// The item data
        /// </summary>
        /// <value>
        /// Item data
        /// </value>
        [XmlArray( ElementName = "Items" )]
        [XmlArrayItem( ElementName = "Item" )]
        public List<string> Items { get; set; }
    }
}
