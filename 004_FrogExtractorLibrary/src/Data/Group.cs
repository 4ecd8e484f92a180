using System;
using System.Globalization;

namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// Base for groups. Fields are protected so derived groups can set them directly.
    /// </summary>
    public abstract class Group : IComparable
    {
        protected string id = string.Empty;
        protected string name = string.Empty;
        protected string code = string.Empty;
        /// <summary>
        /// Zero until it is set.
        /// </summary>
        protected int year;

        public Group() { }

        /// <summary>
        /// Identifier
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Code
        /// </summary>
        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        /// <summary>
        /// Year
        /// </summary>
        public int Year
        {
            get { return year; }
            set { year = value; }
        }

        /// <summary>
        /// Compares the group to another group using the specified comparison method
        /// </summary>
        /// <param name="group">The <see cref="Group"/> object to compare to.</param>
        /// <returns>-1 an object precedes the other in the sort order, 0 they occur in the same position, or 1 an object follows the other in the sort order.</returns>
        public int CompareTo(object obj)
        {
            // A non-Group argument becomes null here, and the field cases then throw.
            return CompareTo(obj as Group, GroupComparer.ComparisonType.Default);
        }
        
        /// <summary>
        /// Compares the group to another group using the specified comparison method
        /// </summary>
        /// <param name="group">The <see cref="Group"/> object to compare to.</param>
        /// <param name="comparisonMethod">A <see cref="GroupComparer.ComparisonType"/> value to determine which comparison method to use.</param>
        /// <returns>
        /// -1 an object precedes the other in the sort order
        /// 0  they occur in the same position
        /// 1  an object follows the other in the sort order
        /// </returns>
        public int CompareTo(Group group, GroupComparer.ComparisonType comparisonMethod)
        {
            // Name and Code go through properties, while Id reads the field directly. Both give
            // the same value here.
            switch (comparisonMethod)
            {
                case GroupComparer.ComparisonType.Name:
                    return Name.ComparePossiblyNullStrings(group.Name);

                case GroupComparer.ComparisonType.Code:
                    return Code.ComparePossiblyNullStrings(group.Code);

                case GroupComparer.ComparisonType.Year:
                    // Year is compared numerically, so 9 sorts before 10, unlike a text
                    // comparison.
                    return Year.CompareTo(group.Year);

                case GroupComparer.ComparisonType.Id:
                    return id.ComparePossiblyNullStrings(group.id);

                case GroupComparer.ComparisonType.Default:
                default:
                    var cvt = new GroupStringConverter();
                    // Default compares the text from GroupStringConverter using the current
                    // culture.
                    return ((string)cvt.Convert(this, null, null, CultureInfo.CurrentCulture)).CompareTo((string)cvt.Convert(group, null, null, CultureInfo.CurrentCulture));
            }
        }
    }
}
