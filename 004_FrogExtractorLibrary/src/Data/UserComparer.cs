using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// Adapts User.CompareTo to IComparer with a selectable field.
    /// </summary>
    public class UserComparer : IComparer<User>
    {
        public enum ComparisonType
        {
            Default,
            Id,
            Forename,
            Surname,
            LegalForename,
            LegalSurname
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public UserComparer() : this (ComparisonType.Default)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public UserComparer(ComparisonType comparisonMethod)
        {
            // Read on every comparison, so it must not change during a sort.
            ComparisonMethod = comparisonMethod;
        }

        /// <summary>
        /// Comparison method
        /// </summary>
        public ComparisonType ComparisonMethod { get; set; }

        /// <summary>
        /// Compares two users
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public int Compare(User x, User y)
        {
            // x must not be null, because the call is made on it.
            return x.CompareTo(y, ComparisonMethod);
        }
    }
}
