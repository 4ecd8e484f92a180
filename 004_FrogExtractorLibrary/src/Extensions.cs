/*
 * Extension helpers used across the library: joining strings, formatting bytes as hex, naming
 * methods by reflection, comparing strings that may be empty, converting to Unix seconds, and
 * looking up MIME types by file extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace FrogExtractorLibrary
{
    public static class Extensions
    {
        /// <summary>
        /// Adds the glue after every item, then cuts the last one off. For example, ["a","b"] with
        /// ", " builds "a, b, " and returns "a, b". An empty list returns "", and a null glue
        /// counts as length zero.
        /// </summary>
        public static String ToItemsString(this List<string> list, string glue)
        {
            string itemString = string.Empty;

            foreach (string item in list)
            {
                itemString = itemString + item + glue;
            }

            return string.IsNullOrEmpty(itemString) ? itemString : itemString.Substring(0, itemString.Length - (glue ?? string.Empty).Length);
        }
        /// <summary>
        /// Two lower-case hex digits per byte, so {0x0A, 0xFF} becomes "0aff"; an empty array gives
        /// "".
        /// </summary>
        public static string GetHexString(this byte[] array)
        {
            string result = string.Empty;

            foreach (byte value in array)
            {
                result += string.Format("{0:x2}", value);
            }

            return result;
        }

        public static string CompleteName(this MethodBase method)
        {
            return method.DeclaringType.FullName + "." + method.Name;
        }

        /// <summary>
        /// Null and empty count as the same, and a non-empty string sorts before an empty one.
        /// ("a","") gives -1, ("","b") gives 1, and (null,"") gives 0.
        /// </summary>
        public static int ComparePossiblyNullStrings(this string x, string y)
        {
            if (!string.IsNullOrEmpty(x))
            {
                return !string.IsNullOrEmpty(y) ? x.CompareTo(y) : -1;
            }
            else
            {
                return !string.IsNullOrEmpty(y) ? 1 : 0;
            }
        }

        /// <summary>
        /// Seconds since midnight 1 Jan 1970 as a double, fractions included; earlier dates give
        /// negative values.
        /// </summary>
        public static double ToUnixTime(this DateTime dateTime)
        {
            DateTime referenceDate = new DateTime(1970, 1, 1);
            TimeSpan timeSinceReferenceDate = dateTime - referenceDate;
            return timeSinceReferenceDate.TotalSeconds;
        }

        /// <summary>
        /// Looks up the lower-cased extension under HKEY_CLASSES_ROOT, which is Windows-only. It
        /// returns the "Content Type" value, or null when the key or the value is missing.
        /// </summary>
        public static string GetMimeTypeFromFileUsingExtension(this FileInfo file)
        {
            string extension = Path.GetExtension(file.FullName).ToLower();

            using (Microsoft.Win32.RegistryKey regkey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(extension))
            {
                if (regkey != null)
                {
                    object contentType = regkey.GetValue("Content Type");

                    if (contentType != null)
                    {
                        return contentType.ToString();
                    }

                }
            }
            return null;
        }
    }
}
