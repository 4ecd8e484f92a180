/*
 * Plugs the PASS extractor into the FrogExtractorLibrary controller contract. It names the
 * extractor and its version, declares the settings filled in for each school, checks the database
 * connection and hands out a gateway for each data area. The setting keys declared in
 * CustomSettings are the ones Client reads, so the two must match. Each gateway accessor returns
 * that gateway's single instance, created on first use with this controller.
 */
using System;
using System.Collections.Generic;
using FrogExtractorLibrary.Settings;
using PASSExtractorLibrary.Gateways;
using PASSExtractorLibrary;

namespace PASSExtractorLibrary
{
    public  class Controller : FrogExtractorLibrary.Controller
    {
        private static Controller instance;

        private Controller()
        {

        }

        /// <summary>
        /// Creates the controller on first read and then shares it; the constructor is private, so
        /// this property is the only way to get one.
        /// </summary>
        public static Controller Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Controller();
                }

                return instance;
            }
        }

        /// <summary>
        /// Returns true only when a client can be built and its connection opens and closes; any
        /// exception is caught, kept in the inherited connectionError field, and reported as false.
        /// </summary>
        public override bool ConnectionTest(School school)
        {
            bool succeeds = false;

            try
            {
                Client client = ClientFactory.Instance().Build(school);

                // Rebuilds the connection string because the factory may return a cached client
                // whose School settings changed after it was created.
                client.BuildConnection();
                client.Test();


                succeeds = true;
            }
            catch(Exception e)
            {
                connectionError = e;
            }

            return succeeds;
        }

        public override bool PreConfiguration(School school)
        {
            throw new NotImplementedException();
        }

        public override bool PostConfiguration(School school)
        {
            throw new NotImplementedException();
        }

        public override string OAuthPublicKey()
        {
            return "YOUR_OAUTH_PUBLIC_KEY";
        }

        public override string OAuthSecretKey()
        {
            return "YOUR_OAUTH_SECRET_KEY";
        }

        public override string Name()
        {
            return "PASS";
        }

        /// <summary>
        /// Together with VersionMinor and VersionBuild this reports version 2.6.0.
        /// </summary>
        public override int VersionMajor()
        {
            return 2;
        }

        public override int VersionMinor()
        {
            return 6;
        }

        public override int VersionBuild()
        {
            return 0;
        }

        public override FrogExtractorLibrary.ReleaseStatus ReleaseStatus()
        {
            return FrogExtractorLibrary.ReleaseStatus.Release;
        }

        /// <summary>
        /// Returns an empty SchoolIdentity object with no data read from the database.
        /// </summary>
        public override FrogExtractorLibrary.Data.SchoolIdentity SchoolInfo(School school)
        {
            return new FrogExtractorLibrary.Data.SchoolIdentity();
        }

        /// <summary>
        /// Each accessor below passes this controller to the gateway's Instance, which uses it only
        /// on the first call; gateways with sub-gateways pass the stored controller down to them.
        /// </summary>
        public override FrogExtractorLibrary.Gateways.AdminGateway Admin()
        {
            return PASSExtractorLibrary.Gateways.AdminGateway.Instance(this);
        }

        public override FrogExtractorLibrary.Gateways.AddressGateway Addresses()
        {
            return PASSExtractorLibrary.Gateways.AddressGateway.Instance(this);
        }

        public override FrogExtractorLibrary.Gateways.AssessmentGateway Assessment()
        {
            return PASSExtractorLibrary.Gateways.AssessmentGateway.Instance(this);
        }

        public override FrogExtractorLibrary.Gateways.AttendanceGateway Attendance()
        {
            return PASSExtractorLibrary.Gateways.AttendanceGateway.Instance(this);
        }

        public override FrogExtractorLibrary.Gateways.BehaviourGateway Behaviour()
        {
            return PASSExtractorLibrary.Gateways.BehaviourGateway.Instance(this);
        }

        public override FrogExtractorLibrary.Gateways.UsersGateway Users()
        {
            return PASSExtractorLibrary.Gateways.UsersGateway.Instance(this);
        }

        public override FrogExtractorLibrary.Gateways.GroupsGateway Groups()
        {
            return PASSExtractorLibrary.Gateways.GroupsGateway.Instance(this);
        }

        public override FrogExtractorLibrary.Gateways.SubjectsGateway Subjects()
        {
            return PASSExtractorLibrary.Gateways.SubjectsGateway.Instance(this);
        }

        public override FrogExtractorLibrary.Gateways.RoomsGateway Rooms()
        {
            return PASSExtractorLibrary.Gateways.RoomsGateway.Instance(this);
        }

        public override FrogExtractorLibrary.Gateways.TimetablesGateway Timetables()
        {
            return PASSExtractorLibrary.Gateways.TimetablesGateway.Instance(this);
        }

        public override FrogExtractorLibrary.Gateways.GradesetsGateway Gradesets()
        {
            return PASSExtractorLibrary.Gateways.GradesetsGateway.Instance(this);
        }

        public override FrogExtractorLibrary.Gateways.DocumentsGateway Documents()
        {
            return PASSExtractorLibrary.Gateways.DocumentsGateway.Instance(this);
        }

        public override FrogExtractorLibrary.Gateways.ExamTimetableGateway ExamTimetables()
        {
            return PASSExtractorLibrary.Gateways.ExamTimetableGateway.Instance(this);
        }

        /// <summary>
        /// Builds a new list of six entries on every call; the keys are the strings Client looks up
        /// in the school's CustomSettings, so renaming one here needs the same change there.
        /// </summary>
        public override List<Custom> CustomSettings()
        {
            List<Custom> custom_settings = new List<Custom>();

            // Description is empty for every entry; only the key and Name differ.
            Custom server = new Custom("server");
            server.Description = string.Empty;
            server.Name = "Server";
            custom_settings.Add(server);

            Custom database = new Custom("database");
            database.Description = string.Empty;
            database.Name = "Database";
            custom_settings.Add(database);

            Custom username = new Custom("username");
            username.Description = string.Empty;
            username.Name = "Username";
            custom_settings.Add(username);

            Custom password = new Custom("password");
            password.Description = string.Empty;
            password.Name = "Password";
            // Only the password entry sets StoreEncrypted.
            password.StoreEncrypted = true;
            custom_settings.Add(password);

            // Bound as @schoolcode in RunSQL and used as the view-name prefix in RunView.
            Custom school_code = new Custom("schoolcode");
            school_code.Description = string.Empty;
            school_code.Name = "School Code";
            custom_settings.Add(school_code);

            // Parsed as an integer for @academicyear; a non-numeric value is bound as 0.
            Custom academicyear = new Custom("academicyear");
            academicyear.Description = string.Empty;
            academicyear.Name = "Academic Year";
            custom_settings.Add(academicyear);

            return custom_settings;
        }
    }
}
