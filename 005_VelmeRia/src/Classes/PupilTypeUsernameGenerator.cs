/*
 * Turns a pupil record into one piece of a generated username, picked by a short code held in
 * Value. Types lists the choices as display labels mapped to codes, and its null-coded heading
 * entries group them. SetStudent must be called before DecodeValue, and SetRegGroups too for the
 * reg group codes. DecodeValue switches on Value and reads names, registration group, admission
 * date or birth date from the stored pupil.
 */
using System;
using System.Collections.Generic;

namespace VelmeRia.Classes
{
    public class PupilTypeUsernameGenerator : UsernameGeneratorInternalTypeElement
    {
        /// <summary>
        /// Pupil whose fields DecodeValue reads; it stays null until SetStudent is called.
        /// </summary>
        FrogExtractorLibrary.Data.Users.Student student;
        /// <summary>
        /// Registration groups keyed by the id matched against the pupil's ClassRegistrationId;
        /// only the rgf and rga codes read it.
        /// </summary>
        Dictionary<string, FrogExtractorLibrary.Data.Groups.Registration> regGroups;

        public override Dictionary<string, string> Types
        {
            get
            {
                // A new dictionary is built on each get. Each non-null code here must equal a case
                // label in DecodeValue exactly, or that choice falls to the default and yields an
                // empty string.
                return new Dictionary<string, string>
                {
                    {"--Name--", null},
                    {"    Chosen Forename", "cfn"},
                    {"    Chosen Forename Initial", "cfni"},
                    {"    Legal Forename", "lfn"},
                    {"    Legal Forename Initial", "lfni"},
                    {"    Chosen Surname", "csn"},
                    {"    Chosen Surname Initial", "csni"},
                    {"    Legal Surname", "lsn"},
                    {"    Legal Surname Initial", "lsni"},
                    {"    Middle Name", "mn"},
                    {"    Middle Name Initial", "mni"},
                    {"--Year/Reg--", null },
                    {"    Reg Group - Full", "rgf"},
                    {"    Reg Group - Alphabetical", "rga"},
                    {"    Start of Education (Age 3)", "soea3"},
                    {"    Start of Education (Age 4)", "soae4"},
                    {"--Admission--", null},
                    {"    Admission Number", "an"},
                    {"    Admission Number (Less 0s)", "an0"},
                    {"    Admission Year Full", "ayf"},
                    {"    Admission Year Short", "ays"},
                    {"    Admission Year Full Plus Two", "ayfp2"},
                    {"    Admission Year Full Plus Five", "ayfp5"},
                    {"    Admission Year Full Plus Seven", "ayfp7"},
                    {"--DOB--", null },
                    {"    DOB Year Short", "dobys"},
                    {"    DOB Year Full", "dobyf"},
                    {"    DOB Month", "dobm"},
                    {"    DOB Day", "dobd"}
                };
            }
        }

        /// <summary>
        /// Sets the pupil that every later DecodeValue call reads from.
        /// </summary>
        public void SetStudent(FrogExtractorLibrary.Data.Users.Student student)
        {
            this.student = student;
        }

        /// <summary>
        /// Needed before DecodeValue only when Value is rgf or rga; otherwise it may stay unset.
        /// </summary>
        public void SetRegGroups(Dictionary<string, FrogExtractorLibrary.Data.Groups.Registration> regGroups)
        {
            this.regGroups = regGroups;
        }

        /// <summary>
        /// Returns the text for the current Value. The plain name cases pass the property through
        /// unchanged, so they can return null.
        /// </summary>
        public override string DecodeValue()
        {
            string output = string.Empty;
            switch (Value)
            {
                case "cfn":
                    output = student.ChosenForename;
                    break;
                case "cfni":
                    // The initial cases give an empty string when the name is null or empty.
                    output = string.IsNullOrEmpty(student.ChosenForename) ? string.Empty : student.ChosenForename[0].ToString();
                    break;
                case "lfn":
                    output = student.LegalForename;
                    break;
                case "lfni":
                    output = string.IsNullOrEmpty(student.LegalForename) ? string.Empty : student.LegalForename[0].ToString();
                    break;
                case "csn":
                    output = student.ChosenSurname;
                    break;
                case "csni":
                    output = string.IsNullOrEmpty(student.ChosenSurname) ? string.Empty : student.ChosenSurname[0].ToString();
                    break;
                case "lsn":
                    output = student.LegalSurname;
                    break;
                case "lsni":
                    output = string.IsNullOrEmpty(student.LegalSurname) ? string.Empty : student.LegalSurname[0].ToString();
                    break;
                case "mn":
                    output = student.MiddleName;
                    break;
                case "mni":
                    output = string.IsNullOrEmpty(student.MiddleName) ? string.Empty : student.MiddleName[0].ToString();
                    break;
                case "rgf":
                    // A missing key leaves output empty rather than throwing.
                    if(regGroups.ContainsKey(student.ClassRegistrationId))
                        output = regGroups[student.ClassRegistrationId].Name;
                    break;
                case "rga":
                    // Keeps only the ASCII letters of the group name, so "7A-2" gives "A".
                    if (regGroups.ContainsKey(student.ClassRegistrationId))
                        output = System.Text.RegularExpressions.Regex.Replace(regGroups[student.ClassRegistrationId].Name, "[^a-zA-Z]", string.Empty);
                    break;
                case "soea3":
                    // Adds to the birth year, so a pupil born in 2010 gives "2013" here and "2014"
                    // under soae4.
                    output = (student.DateOfBirth.Year + 3).ToString();
                    break;
                case "soae4":
                    output = (student.DateOfBirth.Year + 4).ToString();
                    break;
                case "an":
                    output = student.AdmissionNumber;
                    break;
                case "an0":
                    // Removes every zero, not only leading ones: "00120" gives "12".
                    output = student.AdmissionNumber.Replace("0", string.Empty);
                    break;
                case "ayf":
                    output = student.DateOfAdmission.Year.ToString();
                    break;
                case "ays":
                    // Takes the last two digits of a four-digit year, so 2009 gives "09".
                    output = student.DateOfAdmission.Year.ToString().Substring(2, 2);
                    break;
                case "ayfp2":
                    // Adds the offset to the admission year: a pupil admitted in 2015 gives "2017"
                    // here, "2020" for ayfp5 and "2022" for ayfp7.
                    output = (student.DateOfAdmission.Year + 2).ToString();
                    break;
                case "ayfp5":
                    output = (student.DateOfAdmission.Year + 5).ToString();
                    break;
                case "ayfp7":
                    output = (student.DateOfAdmission.Year + 7).ToString();
                    break;
                case "dobys":
                    // Applies the same two-digit cut as ays to the birth year, so 1998 gives "98".
                    output = student.DateOfBirth.Year.ToString().Substring(2, 2);
                    break;
                case "dobyf":
                    output = student.DateOfBirth.Year.ToString();
                    break;
                case "dobm":
                    // Month and day are not zero-padded, so March gives "3".
                    output = student.DateOfBirth.Month.ToString();
                    break;
                case "dobd":
                    output = student.DateOfBirth.Day.ToString();
                    break;
                // Unknown codes, and a null Value, give an empty string.
                default:
                    output = string.Empty;
                    break;
            }
            return output;
        }
    }
}
