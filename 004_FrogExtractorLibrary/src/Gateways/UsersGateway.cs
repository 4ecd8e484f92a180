/*
 * Abstract root for the students, staff and parents sub-gateways, plus a shared helper that maps
 * free-text gender values onto Gender.
 */
using FrogExtractorLibrary.Gateways.Users;
using FrogExtractorLibrary.Data.Users;

namespace FrogExtractorLibrary.Gateways
{
    public abstract class UsersGateway
    {
        #region Sub endpoint getters
        public abstract StudentsGateway Students();
        public abstract StaffGateway Staff();
        public abstract ParentsGateway Parents();
        #endregion

        public Gender parseGender(string s_gender)
        {
            Gender gender = Gender.Unknown;
            // Null input matches no case through ?. and stays Unknown. Matching ignores case, so
            // "Girl" gives Female, but " m " with spaces gives Unknown.
            switch (s_gender?.ToLower())
            {
                case "m":
                case "male":
                case "boy":
                    gender = Gender.Male;
                    break;
                case "f":
                case "female":
                case "girl":
                    gender = Gender.Female;
                    break;
            }

            return gender;
        }
    }
}
