/*
 * Orders UserNode objects, including ParentNode and StudentNode, by passing their User values to
 * User.CompareTo with the stored ComparisonMethod, which defaults to Default.
 */
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Data.Attendance;
using FrogExtractorLibrary.Data.Users;
using System;
using System.Collections.Generic;

namespace FrogExtractorLibrary.TreeNodes
{
    /// <summary>
    /// UserNodeComparer
    /// </summary>
    public class UserNodeComparer : IComparer<UserNode>
    {
        public UserNodeComparer() : this(UserComparer.ComparisonType.Default)
        { }

        public UserNodeComparer(UserComparer.ComparisonType comparisonMethod)
        {
            ComparisonMethod = comparisonMethod;
        }

        public UserComparer.ComparisonType ComparisonMethod
        {
            get;
            set;
        }

        public int Compare(UserNode userNodeX, UserNode userNodeY)
        {
            // Neither node is checked, so a null node throws NullReferenceException.
            // ComparisonMethod must stay fixed during one sort.
            return userNodeX.User.CompareTo(userNodeY.User, ComparisonMethod);
        }
    }
}
