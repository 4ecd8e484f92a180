/*
 * Takes a new school through the OAuth request-token, consent and access-token steps against the
 * platform process from the StandIns fixture. It then uses the granted keys to search for a user
 * the platform was seeded with. A second test checks that a request signed with a wrong token
 * secret is refused. Both tests call InitApiServer after changing a school's settings, so that
 * requests use the new values.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using FrogExtractorLibrary.Settings;
using LanroMex.Api.Response.Exceptions;
using PASSExtractorLibrary;
using Xunit;
using Requests = LanroMex.Fdp.Request.Requests;

namespace Tests
{
    [Collection("StandIns")]
    public class OAuthTests
    {
        readonly StandIns standIns;

        public OAuthTests(StandIns standIns)
        {
            this.standIns = standIns;
        }

        [Fact]
        public void SchoolAuthorisedThroughTheOAuthStepsFindsTheSeededUser()
        {
            Controller controller = Controller.Instance;
            // Server, endpoint, SSL and both codes are copied from a sample school, so the new
            // school reaches the same platform and builds the same prefixed external ids.
            School sample = controller.Settings().Schools().Read(StandIns.Frog3School);
            School school = controller.Settings().Schools().Create("New school", string.Empty);
            school.FrogServer = sample.FrogServer;
            school.EndPoint = sample.EndPoint;
            school.SSL = sample.SSL;
            school.LACode = sample.LACode;
            school.SchoolCode = sample.SchoolCode;
            controller.Settings().Schools().InitApiServer(school);

            school.GetRequestToken();
            // The consent page is fetched with no login, and the verifier is read from its span
            // element and passed to GetAccessToken.
            string consent = new WebClient().DownloadString(school.GetAuthorizationUri());
            school.GetAccessToken(Regex.Match(consent, "<span id=\"verifier\">([^<]+)</span>").Groups[1].Value);

            Assert.False(string.IsNullOrEmpty(school.OAuthPublic));
            Assert.False(string.IsNullOrEmpty(school.OAuthPrivate));
            Assert.Equal(0, school.ValidateOAuth(false).Code);
            Requests.Users.Search search = new Requests.Users.Search();
            // The external id is "s", then FrogIDPrefix(true), then the MIS id, which matches the
            // form of the ids the seeded users are keyed by.
            search.Data.ExternalId = "s" + school.FrogIDPrefix(true) + "1001";
            var response = school.ApiServer.MakeRequest(search);
            Assert.Equal(0, response.Status.Code);
            Assert.Equal(SeededUuid(search.Data.ExternalId), response.Data.ToList().Single().Uuid);
        }

        [Fact]
        public void RequestSignedWithAWrongTokenSecretIsRefused()
        {
            Controller controller = Controller.Instance;
            // The copy has its own guid, so the wrong secret stays off the shared sample school
            // that other tests use.
            School school = PassTests.Copy(controller.Settings().Schools().Read(StandIns.Frog3School));
            school.OAuthPrivate = "wrong";
            controller.Settings().Schools().InitApiServer(school);

            ResponseException refused = Assert.Throws<ResponseException>(() => school.ValidateOAuth(false));
            // The refusal arrives as a ResponseException whose message carries the HTTP 401
            // status.
            Assert.Contains("401", refused.Message);
        }

        string SeededUuid(string external_id)
        {
            // users.txt in the platform state folder is tab-separated, with the external id first
            // and the uuid second; First throws if the id was never seeded.
            return File.ReadAllLines(Path.Combine(standIns.PlatformState, "users.txt"))
                .Select(line => line.Split('\t')).First(fields => fields[0] == external_id)[1];
        }
    }
}
