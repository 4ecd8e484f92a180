using System;
using System.Globalization;

namespace FrogExtractorLibrary.Data
{
    /// <summary>
    /// Base for students, parents and staff. Unlike the username, the name fields and id start
    /// null.
    /// </summary>
    public abstract class User : IComparable
    {
        private string id;
        private string username = string.Empty;
        private string title;
        private string legalForename;
        private string legalSurname;
        private string chosenForename;
        private string chosenSurname;
        private string middleName; 
        /// <summary>
        /// Left unset, this is DateTime.MinValue.
        /// </summary>
        private DateTime dateOfBirth;
        private Users.Gender gender;
        private string addressId;

        /// <summary>
        /// Default constructor
        /// </summary>
        public User() { }

        /// <summary>
        /// Identifier
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// Username
        /// </summary>
        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// Legal forename
        /// </summary>
        public string LegalForename
        {
            get { return legalForename; }
            set { legalForename = value; }
        }

        /// <summary>
        /// Legal surname
        /// </summary>
        public string LegalSurname
        {
            get { return legalSurname; }
            set { legalSurname = value; }
        }

        /// <summary>
        /// Chosen forename
        /// </summary>
        public string ChosenForename
        {
            get { return chosenForename; }
            set { chosenForename = value; }
        }

        /// <summary>
        /// Chosen surname
        /// </summary>
        public string ChosenSurname
        {
            get { return chosenSurname; }
            set { chosenSurname = value; }
        }

        /// <summary>
        /// Middle name
        /// </summary>
        public string MiddleName
        {
            get { return middleName; }
            set { middleName = value; }
        }

        /// <summary>
        /// Date of birth
        /// </summary>
        public DateTime DateOfBirth
        {
            get { return dateOfBirth; }
            set { dateOfBirth = value; }
        }

        /// <summary>
        /// Gender
        /// </summary>
        public Users.Gender Gender
        {
            get { return gender; }
            set { gender = value; }
        }

        /// <summary>
        /// Address identifier
        /// </summary>
        public string AddressId 
        { 
            get { return addressId; }
            set { addressId = value; }
        }

        /// <summary>
        /// Compares the student record to another using the default comparison method.
        /// </summary>
        /// <param name="obj">An object to compare to this instance.</param>
        /// <returns>
        /// -1 an object precedes the other in the sort order
        /// 0  they occur in the same position
        /// 1  an object follows the other in the sort order
        /// </returns>
        public int CompareTo(object obj)
        {
            // A non-User argument becomes null here, and the field cases then throw.
            return CompareTo(obj as User, UserComparer.ComparisonType.Default);
        }

        /// <summary>
        /// Compares the user to another using the specified comparison method
        /// </summary>
        /// <param name="user">The <see cref="User"/> object to compare to.</param>
        /// <param name="comparisonMethod">A <see cref="UserComparer.ComparisonType"/> value to determine which comparison method to use.</param>
        /// <returns>
        /// -1 an object precedes the other in the sort order
        /// 0  they occur in the same position
        /// 1  an object follows the other in the sort order
        /// </returns>
        public int CompareTo(User user, UserComparer.ComparisonType comparisonMethod)
        {
            // Forename and Surname sort by chosen names, while the display text used by Default
            // prefers legal names. The two orderings can therefore differ for the same users.
            switch (comparisonMethod)
            {
                case UserComparer.ComparisonType.Forename:
                    // A null name is handled by ComparePossiblyNullStrings, which matters because
                    // these fields default to null.
                    return chosenForename.ComparePossiblyNullStrings(user.chosenForename);

                case UserComparer.ComparisonType.Surname:
                    return chosenSurname.ComparePossiblyNullStrings(user.chosenSurname);

                case UserComparer.ComparisonType.LegalForename:
                    return legalForename.ComparePossiblyNullStrings(user.legalForename);

                case UserComparer.ComparisonType.LegalSurname:
                    return legalSurname.ComparePossiblyNullStrings(user.legalSurname);

                case UserComparer.ComparisonType.Id:
                    return id.ComparePossiblyNullStrings(user.id);

                case UserComparer.ComparisonType.Default:
                default:
                    var cvt = new UserStringConverter();
                    // Default compares the "Surname, Forename (Id)" text from UserStringConverter
                    // with current-culture ordering, so ties on name fall back to the id text.
                    return ((string)cvt.Convert(this, null, null, CultureInfo.CurrentCulture)).CompareTo((string)cvt.Convert(user, null, null, CultureInfo.CurrentCulture));
            }
        }
    }
}
