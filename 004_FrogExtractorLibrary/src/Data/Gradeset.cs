using System;
using System.Globalization;

namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// A named grade set that is sortable by name, description, id or its converter text.
    /// </summary>
    public class Gradeset : IComparable
    {
        private string id = string.Empty;
        private string name = string.Empty;
        private string description = string.Empty;

        public Gradeset() { }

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
        /// Description
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        /// <summary>
        /// Compares the gradeset to another gradeset using the specified comparison method
        /// </summary>
        /// <param name="gradeset">The <see cref="Gradeset"/> object to compare to.</param>
        /// <returns>-1 an object precedes the other in the sort order, 0 they occur in the same position, or 1 an object follows the other in the sort order.</returns>
        public int CompareTo(object obj)
        {
            // A non-Gradeset argument becomes null here, and the field cases then throw when they
            // read it.
            return CompareTo(obj as Gradeset, GradesetComparer.ComparisonType.Default);
        }

        /// <summary>
        /// Compares the gradeset to another gradeset using the specified comparison method
        /// </summary>
        /// <param name="gradeset">The <see cref="Gradeset"/> object to compare to.</param>
        /// <param name="comparisonMethod">A <see cref="GradesetComparer.ComparisonType"/> value to determine which comparison method to use.</param>
        /// <returns>
        /// -1 an object precedes the other in the sort order
        /// 0  they occur in the same position
        /// 1  an object follows the other in the sort order
        /// </returns>
        public int CompareTo(Gradeset gradeset, GradesetComparer.ComparisonType comparisonMethod)
        {
            // Each named case compares one string field through ComparePossiblyNullStrings.
            // Default compares converter output.
            switch (comparisonMethod)
            {
                case GradesetComparer.ComparisonType.Name:
                    return name.ComparePossiblyNullStrings(gradeset.name);

                case GradesetComparer.ComparisonType.Description:
                    return description.ComparePossiblyNullStrings(gradeset.description);

                case GradesetComparer.ComparisonType.Id:
                    return id.ComparePossiblyNullStrings(gradeset.id);

                case GradesetComparer.ComparisonType.Default:
                default:
                    var cvt = new GradesetStringConverter();
                    // Ordering follows current-culture string comparison of
                    // GradesetStringConverter's text, so results can vary by machine culture.
                    return ((string)cvt.Convert(this, null, null, CultureInfo.CurrentCulture)).CompareTo((string)cvt.Convert(gradeset, null, null, CultureInfo.CurrentCulture));
            }
        }
    }
}
