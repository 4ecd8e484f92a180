using FrogExtractorLibrary;
using FrogExtractorLibrary.Data;
using FrogExtractorLibrary.Settings;
using System.Collections.Generic;
using System.Data;

namespace PASSExtractorLibrary.Gateways
{
    /// <summary>
    /// An ExtractorLibrary Subject model gateway that uses the PASSExtractorLibrary logic
    /// </summary>
    public class SubjectsGateway : FrogExtractorLibrary.Gateways.SubjectsGateway
    {
        /// <summary>
        /// Only the first controller passed to Instance is kept; later calls with a different
        /// controller still return this instance.
        /// </summary>
        private static SubjectsGateway instance;
        private Controller controller;

        private SubjectsGateway(Controller controller)
        {
            this.controller = controller;
        }

        /// <summary>
        /// Returns a singleton of the SubjectsGateway class
        /// </summary>
        /// <param name="controller">
        /// A reference to the Controller class that will be used
        /// </param>
        /// <returns></returns>
        public static SubjectsGateway Instance(Controller controller)
        {
            if (instance == null)
            {
                instance = new SubjectsGateway(controller);
            }
            return instance;
        }

        protected override bool _HasActive()
        {
            return true;
        }

        protected override bool _HasFull()
        {
            return true;
        }

        protected override List<Subject> _ExtractActive(School school)
        {
            List<Subject> results = new List<Subject>();

            // The table name is built from the "schoolcode" custom setting, so each school reads
            // its own prefixed table; @academicyear is expected to be bound by Client.RunSQL.
            DataTable data = ClientFactory.Instance().Build(school).RunSQL(
                "SELECT DISTINCT SUBJECT_CODE, SUBJECT_DESCRIPTION, SUBJECT_CATEGORY, SUBJECT_FACULTY, SUBJECT_DEPARTMENT, SUBJECT_HEAD, SUBJECT_HEAD_NAME FROM "
                    + school.CustomSettings["schoolcode"] + "_AC_SUBJECT_SETS WHERE ACADEMIC_YEAR = @academicyear;"
                );
            // DISTINCT covers all seven selected columns, so one subject code with differing
            // category or head values yields more than one Subject with the same Id.
            foreach (DataRow row in data.Rows)
            {
                results.Add(ParseSubject(row));
            }

            return results;
        }

        protected override List<Subject> _ExtractFull(School school)
        {
            List<Subject> results = new List<Subject>();

            // Reads the all-years table with no year filter, so subjects no longer taught are
            // included alongside current ones.
            DataTable data = ClientFactory.Instance().Build(school).RunSQL(
                "SELECT DISTINCT SUBJECT_CODE, SUBJECT_DESCRIPTION, SUBJECT_CATEGORY, SUBJECT_FACULTY, SUBJECT_DEPARTMENT, SUBJECT_HEAD, SUBJECT_HEAD_NAME FROM "
                    + school.CustomSettings["schoolcode"] + "_AC_SUBJECT_SETS_ALL_YEARS"
                );
            foreach (DataRow row in data.Rows)
            {
                results.Add(ParseSubject(row));
            }

            return results;
        }

        /// <summary>
        /// Only code and description are mapped; the other selected columns are read but unused. Id
        /// and Code are the same value, as are Name and Description.
        /// </summary>
        private Subject ParseSubject(DataRow row)
        {
            return new Subject()
            {
                Id = row["SUBJECT_CODE"].ToString(),
                Code = row["SUBJECT_CODE"].ToString(),
                Name = row["SUBJECT_DESCRIPTION"].ToString(),
                Description = row["SUBJECT_DESCRIPTION"].ToString()
            };
        }
    }
}
