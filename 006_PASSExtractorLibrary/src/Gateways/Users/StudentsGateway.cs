/*
 * Extracts the active students of one school for the current academic year by joining the PUPIL,
 * FORM and NAME tables and mapping each row to a Student. Unlike the other PASS gateways here, the
 * table names carry no schoolcode prefix. Instead, the school is chosen by CD.SCHOOL = @schoolcode
 * in the WHERE clause, alongside @academicyear. Only active students are offered: the
 * dual-registration, guest, leaver and pre-admission flags are false, and their extract methods
 * throw NotImplementedException. Photos() returns the PASS student photo gateway.
 */
using FrogExtractorLibrary;
using FrogExtractorLibrary.Data.Users;
using FrogExtractorLibrary.Gateways.Users.Photos;
using FrogExtractorLibrary.Settings;
using System;
using System.Collections.Generic;
using System.Data;
using PASSExtractorLibrary.Gateways.Users.Photos;

namespace PASSExtractorLibrary.Gateways.Users
{
    /// <summary>
    /// An ExtractorLibrary Users.Students model gateway that uses the PASSExtractorLibrary logic
    /// </summary>
    public class StudentsGateway : FrogExtractorLibrary.Gateways.Users.StudentsGateway
    {
        private static StudentsGateway instance;
        private Controller controller;

        private StudentsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Returns a singleton of the Users.StudentsGateway class
        /// </summary>
        /// <param name="controller">
        /// A reference to the Controller class that will be used
        /// </param>
        /// <returns></returns>
        public static StudentsGateway Instance(Controller controller)
        {
            // The first call stores the controller used by Photos(); later calls reuse that
            // instance.
            if (instance == null)
            {
                instance = new StudentsGateway(controller);
            }
            return instance;
        }

        public override FrogExtractorLibrary.Gateways.Users.Photos.StudentsGateway Photos()
        {
            return PASSExtractorLibrary.Gateways.Users.Photos.StudentsGateway.Instance(controller);
        }

        protected override bool _HasActive()
        {
            return true;
        }

        protected override bool _HasDualReg()
        {
            return false;
        }

        protected override bool _HasGuest()
        {
            return false;
        }

        protected override bool _HasLeavers()
        {
            return false;
        }

        protected override bool _HasPre()
        {
            return false;
        }

        protected override List<Student> _ExtractActive(School school)
        {
            // A pupil is kept only when the pupil row, its form for the same year and school, and
            // its name record are all marked in use. A pupil with no matching form row drops out
            // of the inner join.
            DataTable data = ClientFactory.Instance().Build(school).RunSQL(
                "SELECT CD.*, CF.*, NA.* FROM PUPIL as CD" +
                " JOIN FORM as CF ON CD.FORM = CF.CODE AND CF.ACADEMIC_YEAR = CD.ACADEMIC_YEAR AND CF.SCHOOL = CD.SCHOOL" +
                " JOIN NAME as NA ON NA.NAME_ID = CD.NAME_ID" +
                " WHERE CD.ACADEMIC_YEAR = @academicyear AND CD.IN_USE = 'Y' AND CF.IN_USE = 'Y' AND NA.CONTACT_IN_USE = 'Y' AND CD.SCHOOL = @schoolcode;"
                );
            List<Student> results = new List<Student>();

            Student result;

            foreach (DataRow row in data.Rows)
            {
                 result = new Student();
                result.Id = row["NAME_ID"].ToString();

                if (row["TITLE"] != System.DBNull.Value)
                    result.Title = row["TITLE"] as String;
                if (row["FIRST_NAMES"] != System.DBNull.Value)
                    result.LegalForename = row["FIRST_NAMES"] as String;
                if (row["PREFERRED_NAME"] != System.DBNull.Value)
                    result.ChosenForename = row["PREFERRED_NAME"] as String;
                // Either forename fills the other when missing; for example, PREFERRED_NAME "Sam"
                // with no FIRST_NAMES sets LegalForename to "Sam" too.
                if (String.IsNullOrEmpty(result.ChosenForename))
                    result.ChosenForename = result.LegalForename;
                else if (String.IsNullOrEmpty(result.LegalForename))
                    result.LegalForename = result.ChosenForename;

                if (row["SURNAME"] != System.DBNull.Value)
                {
                    result.LegalSurname = row["SURNAME"] as String;
                    result.ChosenSurname = row["SURNAME"] as String;
                }

                // Dates are cast directly, so a non-null value of another type throws
                // InvalidCastException out of _ExtractActive.
                if (row["DATE_OF_BIRTH"] != System.DBNull.Value)
                    result.DateOfBirth = (DateTime)row["DATE_OF_BIRTH"];

                if (row["START_DATE"] != System.DBNull.Value)
                    result.DateOfAdmission = (DateTime)row["START_DATE"];

                // A null LEAVE_DATE leaves DateOfLeaving at its default.
                if (row["LEAVE_DATE"] != System.DBNull.Value)
                    result.DateOfLeaving = (DateTime)row["LEAVE_DATE"];

                if (row["ADMISSION_NO"] != System.DBNull.Value)
                    result.AdmissionNumber = row["ADMISSION_NO"] as String;

                // No separate UPN or ULN column is read, so both are filled with NAME_ID; a DBNull
                // id gives empty strings.
                result.ULN = result.UPN = row["NAME_ID"].ToString();

                // The as-cast yields null if YEAR_CODE is not stored as text, which leaves
                // CurrentYear null.
                if (row["YEAR_CODE"] != System.DBNull.Value)
                    result.CurrentYear = row["YEAR_CODE"] as String;

                // FORM_ID is converted with ToString, so a numeric form id still comes through,
                // unlike the as-casts used for the text columns.
                if (row["FORM_ID"] != System.DBNull.Value)
                    result.ClassRegistrationId = row["FORM_ID"].ToString();

                if (row["SEX"] != System.DBNull.Value)
                {
                    // The match is case-insensitive: 'F', 'f' and 'Female' all give Female, 'M' or
                    // 'male' give Male, and any other non-null value gives Unknown; a null SEX
                    // leaves Gender unset.
                    switch (row["SEX"].ToString().ToLower())
                    {
                        case "f":
                        case "female":
                            result.Gender = FrogExtractorLibrary.Data.Users.Gender.Female;
                            break;

                        case "m":
                        case "male":
                            result.Gender = FrogExtractorLibrary.Data.Users.Gender.Male;
                            break;

                        default:
                            result.Gender = FrogExtractorLibrary.Data.Users.Gender.Unknown;
                            break;
                    }
                }

                results.Add(result);
            }

            return results;
        }

        /// <summary>
        /// Throws unconditionally; _HasDualReg returns false for this set.
        /// </summary>
        protected override List<Student> _ExtractDualReg(School school)
        {
            throw new NotImplementedException();
        }

        protected override List<Student> _ExtractGuest(School school)
        {
            throw new NotImplementedException();
        }

        protected override List<Student> _ExtractLeavers(School school)
        {
            throw new NotImplementedException();
        }

        protected override List<Student> _ExtractPre(School school)
        {
            throw new NotImplementedException();
        }
    }
}
