/*
 * Runs SQL against one school's SQL Server database and returns the rows as DataTables. The
 * constructor builds a SqlConnection from the school's server, database, username and password
 * settings. Test, RunSQL and RunView each open that one connection, do their work and close it
 * again. RunSQL binds the school code and academic year as parameters, while RunView reads a whole
 * view whose name starts with the school code.
 */
using FrogExtractorLibrary.Logs;
using FrogExtractorLibrary.Settings;
using System;
using System.Data;
using System.Data.SqlClient;

namespace PASSExtractorLibrary
{
    public class Client
    {
        School school;
        /// <summary>
        /// Kept for the client's lifetime and replaced only by BuildConnection; the other methods
        /// open and close it on each call.
        /// </summary>
        SqlConnection connection;

        public Client(School school)
        {
            this.school = school;
            this.BuildConnection();
        }

        /// <summary>
        /// Reads this.school, the School given at construction, so calling it again picks up later
        /// edits to that object's settings.
        /// </summary>
        public void BuildConnection()
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();

            builder.DataSource = this.school.CustomSettings["server"];
            builder.InitialCatalog = this.school.CustomSettings["database"];
            builder.UserID = this.school.CustomSettings["username"];
            builder.Password = this.school.CustomSettings["password"];

            this.connection = new SqlConnection(builder.ConnectionString);
        }

        /// <summary>
        /// Throws if the server can't be reached or the login fails, and returns nothing on
        /// success.
        /// </summary>
        public void Test()
        {
            this.connection.Open();
            this.connection.Close();
        }

        public DataTable RunSQL(string sql)
        {
            DataTable data = new DataTable();

            this.connection.Open();

            try
            {
                using (SqlCommand command = new SqlCommand(sql, this.connection))
                {
                    command.Parameters.Add(new SqlParameter("@schoolcode", this.school.CustomSettings["schoolcode"]));
                    // In seconds.
                    command.CommandTimeout = 300;

                    int academic_year = 0;
                    // TryParse leaves 0 when the setting isn't a whole number: "2023" binds 2023,
                    // while "2023/24" binds 0.
                    Int32.TryParse(this.school.CustomSettings["academicyear"].ToString(), out academic_year);
                    command.Parameters.Add(new SqlParameter("@academicyear", academic_year));

                    SqlDataReader reader = command.ExecuteReader();

                    data.Load(reader);
                }
            }
            finally
            {
                // Closed also when the query throws, so the next call can open it again.
                this.connection.Close();
            }

            return data;
        }
        public DataTable RunView(string view_name)
        {
            DataTable data = new DataTable();

            this.connection.Open();

            string view = this.school.CustomSettings["schoolcode"] + view_name;
            // Doubling any ] keeps the whole name inside the brackets; with school code ABC and
            // view _AD_ROOM_DETAILS the query is SELECT * FROM [ABC_AD_ROOM_DETAILS].
            string query = "SELECT * FROM [" + view.Replace("]", "]]") + "]";

            try
            {
                using (SqlCommand command = new SqlCommand(query, this.connection))
                {
                    SqlDataReader reader = command.ExecuteReader();
                    data.Load(reader);
                }
            }
            finally
            {
                this.connection.Close();
            }

            return data;
        }
    }
}
