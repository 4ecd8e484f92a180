/*
 * Turns one staff record into one piece of a generated username. Types lists the choices a caller
 * can offer, pairing each display label with a short code. The chosen code is stored in the
 * inherited Value, and SetStaff supplies the record. DecodeValue, called through GenerateElement
 * in the base class, maps the code to the matching staff field. SetStaff has to be called before
 * any value is decoded.
 */
namespace VelmeRia.Classes
{
    using System.Collections.Generic;
    using FrogExtractorLibrary.Data.Users;

    public class StaffTypeUsernameGenerator : UsernameGeneratorInternalTypeElement
    {
        private Staff staff;

        /// <summary>
        /// A new dictionary is built on each read. Entries with a null code are headings that group
        /// the indented labels beneath them, and they decode to nothing.
        /// </summary>
        public override Dictionary<string, string> Types
        {
            get
            {
                return new Dictionary<string, string>()
                {
                    { "--Name--", null },
                    { "    Chosen Forename", "cfn" },
                    { "    Chosen Forename Initial", "cfni" },
                    { "    Chosen Surname", "csn" },
                    { "    Chosen Surname Initial", "csni" },
                    { "    Legal Forename", "lfn" },
                    { "    Legal Forename Initial", "lfni" },
                    { "    Legal Surname", "lsn" }, 
                    { "    Legal Surname Initial", "lsni"},
                    { "--Other--", null },
                    { "    Staff Code", "sc" }
                };
            }
        }

        public void SetStaff(Staff staff)
        {
            this.staff = staff;
        }
        
        /// <summary>
        /// Full-name codes return the field unchanged, which may be null; GenerateElement then
        /// turns null into an empty string.
        /// </summary>
        public override string DecodeValue()
        {
            string value = string.Empty;

            switch (this.Value)
            {
                case "cfn":
                    value = this.staff.ChosenForename;
                    break;
                case "cfni":
                    // Initial codes take the first character, so a chosen forename "Ash" gives
                    // "A". A null or empty name gives an empty string instead of an index error.
                    value = (string.IsNullOrEmpty(this.staff.ChosenForename) ? string.Empty : this.staff.ChosenForename[0].ToString());
                    break;
                case "csn":
                    value = this.staff.ChosenSurname;
                    break;
                case "csni":
                    value = (string.IsNullOrEmpty(this.staff.ChosenSurname) ? string.Empty : this.staff.ChosenSurname[0].ToString());
                    break;
                case "lfn":
                    value = this.staff.LegalForename;
                    break;
                case "lfni":
                    value = (string.IsNullOrEmpty(this.staff.LegalForename) ? string.Empty : this.staff.LegalForename[0].ToString());
                    break;
                case "lsn":
                    value = this.staff.LegalSurname;
                    break;
                case "lsni":
                    value = (string.IsNullOrEmpty(this.staff.LegalSurname) ? string.Empty : this.staff.LegalSurname[0].ToString());
                    break;
                case "sc":
                    value = this.staff.StaffCode;
                    break;
                // Unknown codes, a heading's null code and an unset Value all land here, so the
                // element adds nothing but its separator.
                default:
                    value = string.Empty;
                    break;
            }

            return value;
        }
    }
}
