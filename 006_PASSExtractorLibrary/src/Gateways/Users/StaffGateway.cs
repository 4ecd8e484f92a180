/*
 * Reads staff from each school's schoolcode-prefixed _ST_DETAILS table and maps every in-use row
 * to a Staff model. Teaching and non-teaching staff come from the same table and differ only in
 * the STATUS filter, 'Academic' or 'Non Academic'. Both lists go through ParseStaff, so they get
 * identical field mapping. Photos() returns the PASS staff photo gateway, which reports no photos.
 * The supply and pre-admission staff sets are flagged unavailable, and their extract methods throw
 * NotImplementedException.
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
    /// An ExtractorLibrary Users.Staff model gateway that uses the PASSExtractorLibrary logic
    /// </summary>
    public class StaffGateway : FrogExtractorLibrary.Gateways.Users.StaffGateway
    {
        private static StaffGateway instance;
        private Controller controller;

        private StaffGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Returns a singleton of the Users.StaffGateway class
        /// </summary>
        /// <param name="controller">
        /// A reference to the Controller class that will be used
        /// </param>
        /// <returns></returns>
        public static StaffGateway Instance(Controller controller)
        {
            // The first call fixes the controller; later callers get the same instance.
            if (instance == null)
            {
                instance = new StaffGateway(controller);
            }
            return instance;
        }

        public override FrogExtractorLibrary.Gateways.Users.Photos.StaffGateway Photos()
        {
            return PASSExtractorLibrary.Gateways.Users.Photos.StaffGateway.Instance(controller);
        }

        /// <summary>
        /// Non-teaching and teaching are the two staff sets this gateway supplies.
        /// </summary>
        protected override bool _HasNonTeaching()
        {
            return true;
        }

        /// <summary>
        /// Reports no supply-teacher set, matching _ExtractSupplyTeachers, which throws if called.
        /// </summary>
        protected override bool _HasSupplyTeachers()
        {
            return false;
        }

        protected override bool _HasTeaching()
        {
            return true;
        }

        protected override bool _HasPreAdminTeaching()
        {
            return false;
        }

        protected override bool _HasPreAdminNonTeaching()
        {
            return false;
        }

        protected override List<Staff> _ExtractPreAdminTeaching(School school)
        {
            throw new NotImplementedException();
        }

        protected override List<Staff> _ExtractPreAdminNonTeaching(School school)
        {
            throw new NotImplementedException();
        }

        protected override List<Staff> _ExtractNonTeaching(School school)
        {
            // STATUS must match exactly, so a row with any other status, or with IN_USE other than
            // 'Y', appears in neither the teaching nor the non-teaching list.
            DataTable data = ClientFactory.Instance().Build(school).RunSQL(
                "SELECT * FROM " + school.CustomSettings["schoolcode"] + "_ST_DETAILS WHERE IN_USE = 'Y' AND STATUS = 'Non Academic';"
                );
            List<Staff> results = new List<Staff>();
            Staff result;
            foreach (DataRow row in data.Rows)
            {
                result = ParseStaff(row);
                results.Add(result);
            }
            return results;
        }

        protected override List<Staff> _ExtractSupplyTeachers(School school)
        {
            throw new NotImplementedException();
        }

        protected override List<Staff> _ExtractTeaching(School school)
        {
            DataTable data = ClientFactory.Instance().Build(school).RunSQL(
                "SELECT * FROM " + school.CustomSettings["schoolcode"] + "_ST_DETAILS WHERE IN_USE = 'Y' AND STATUS = 'Academic';"
                );
            List<Staff> results = new List<Staff>();
            Staff result;
            foreach (DataRow row in data.Rows)
            {
                result = ParseStaff(row);
                results.Add(result);
            }
            return results;
        }

        /// <summary>
        /// Maps one _ST_DETAILS row. Columns that are DBNull leave the matching property at its
        /// default, and the forename fallback fills whichever of the chosen and legal forename is
        /// missing from the other.
        /// </summary>
        private Staff ParseStaff(DataRow row)
        {
            Staff result = new Staff();
            // STAFF_ID becomes the Id; ToString turns a DBNull id into an empty string rather than
            // throwing.
            result.Id = row["STAFF_ID"].ToString();
            if (row["TITLE"] != System.DBNull.Value)
                result.Title = row["TITLE"] as String;
            if (row["FIRST_NAMES"] != System.DBNull.Value)
                result.LegalForename = row["FIRST_NAMES"] as String;
            if (row["PREFERRED_NAME"] != System.DBNull.Value)
                result.ChosenForename = row["PREFERRED_NAME"] as String;
            if (String.IsNullOrEmpty(result.ChosenForename))
                result.ChosenForename = result.LegalForename;
            else if (String.IsNullOrEmpty(result.LegalForename))
                result.LegalForename = result.ChosenForename;
            if (row["SURNAME"] != System.DBNull.Value)
            {
                result.LegalSurname = row["SURNAME"] as String;
                result.ChosenSurname = row["SURNAME"] as String;
            }

            // This is a direct cast, so a non-null DATE_OF_BIRTH that is not a DateTime throws
            // InvalidCastException, which propagates out of the extract method.
            if (row["DATE_OF_BIRTH"] != System.DBNull.Value)
                result.DateOfBirth = (DateTime)row["DATE_OF_BIRTH"];

            // The match is case-sensitive: only 'F' and 'M' are recognised, so 'f' or 'Female'
            // becomes Unknown, while a null GENDER leaves Gender unset.
            if (row["GENDER"] != System.DBNull.Value)
            {
                if (row["GENDER"] as String == "F")
                    result.Gender = FrogExtractorLibrary.Data.Users.Gender.Female;
                else if (row["GENDER"] as String == "M")
                    result.Gender = FrogExtractorLibrary.Data.Users.Gender.Male;
                else
                    result.Gender = FrogExtractorLibrary.Data.Users.Gender.Unknown;
            }

            // CODE fills StaffCode, kept separate from STAFF_ID, which is the record id.
            if (row["CODE"] != System.DBNull.Value)
                result.StaffCode = row["CODE"] as String;
            if (row["START_DATE"] != System.DBNull.Value)
                result.StartDate = (DateTime)row["START_DATE"];
            if (row["DFES_NUMBER"] != System.DBNull.Value)
                result.TeachingNumber = row["DFES_NUMBER"] as String;

            return result;
        }
    }
}
