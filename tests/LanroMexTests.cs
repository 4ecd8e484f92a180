/*
 * Tests OAuth 1.0 request signing, multipart upload and XML reply parsing against a one-shot
 * HttpListener on the loopback address, without the StandIns fixture. ServeOnce starts the
 * listener before the request is sent and returns a task whose result is what the server received.
 * Each test therefore makes its call first and then reads server.Result, which blocks until the
 * request has arrived. Form decodes form-encoded text into pairs, so the signing test can rebuild
 * the signature base string itself and compare its HMAC with the oauth_signature that was sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using LanroMex.OAuth;
using LanroMex.OAuth.OAuth1;
using Xunit;

namespace Tests
{
    public class LanroMexTests
    {
        /// <summary>
        /// Holds only the parts of the single received request that the assertions look at; Body is
        /// the raw bytes as sent.
        /// </summary>
        private class Captured
        {
            public string Method, RawUrl, Authorization, ContentType;
            public byte[] Body;
        }

        // Answers one request on 127.0.0.1 with the given text and records what was received.
        private static Task<Captured> ServeOnce(string reply, out string baseUrl)
        {
            // Binding port 0 lets the OS pick a free port, and the probe is stopped at once so
            // HttpListener can bind that same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            baseUrl = "http://127.0.0.1:" + port;
            var listener = new HttpListener();
            listener.Prefixes.Add(baseUrl + "/");
            listener.Start();
            return Task.Run(() =>
            {
                try
                {
                    // GetContext blocks the background task until one request arrives; only that
                    // request is answered before finally closes the listener.
                    var context = listener.GetContext();
                    var body = new MemoryStream();
                    context.Request.InputStream.CopyTo(body);
                    var captured = new Captured { Method = context.Request.HttpMethod, RawUrl = context.Request.RawUrl, Authorization = context.Request.Headers["Authorization"], ContentType = context.Request.ContentType, Body = body.ToArray() };
                    var bytes = Encoding.UTF8.GetBytes(reply);
                    context.Response.ContentLength64 = bytes.Length;
                    // With an explicit length and no keep-alive, the connection ends after this
                    // single reply.
                    context.Response.KeepAlive = false;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                    return captured;
                }
                finally
                {
                    listener.Close();
                }
            });
        }

        private static IEnumerable<KeyValuePair<string, string>> Form(string text)
        {
            // Splitting on '=' with a limit of 2 keeps any '=' inside the value, and '+' becomes a
            // space before percent-decoding, as in form encoding; for example "a=x+y%3D1" gives
            // ("a", "x y=1").
            return text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(new[] { '=' }, 2))
                .Select(p => new KeyValuePair<string, string>(Uri.UnescapeDataString(p[0].Replace('+', ' ')), Uri.UnescapeDataString(p[1].Replace('+', ' '))));
        }

        [Fact]
        public void SignedPostVerifiesAgainstRfc5849BaseString()
        {
            string baseUrl;
            var server = ServeOnce("ok", out baseUrl);
            var provider = new Provider(new WebProxy(), baseUrl + "/rt", baseUrl + "/auth", baseUrl + "/at");
            var parameters = new Parameters();
            // The value mixes '&', '=', a space, '/' and a non-ASCII letter, each of which must be
            // percent-encoded the same way on both sides for the signature to match.
            parameters.AddParameter(new Parameter("name", "Tom & Jerry=café/1"));
            parameters.AddParameter(new Parameter("a", "x y"));

            // The secrets "c s" and "t&s" contain characters that must be escaped when the HMAC
            // key is built, and the query string of the URL also takes part in the signature.
            var reply = provider.MakeSecureRequestString(HttpMethod.POST, new Uri(baseUrl + "/api/2/?fmt=Xml&method=users.search"), new Consumer("ck", "c s"), new AccessToken("tk", "t&s"), parameters, OAuthLocation.Header);
            var request = server.Result;

            Assert.Equal("ok", reply);
            Assert.Equal("POST", request.Method);
            // Reads each key="value" pair from the Authorization header and percent-decodes the
            // value, so oauth_signature comes back as plain Base64 text.
            var oauth = Regex.Matches(request.Authorization, "(\\w+)=\"([^\"]*)\"").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => Uri.UnescapeDataString(m.Groups[2].Value));
            Assert.Equal("tk", oauth["oauth_token"]);
            // The parameters of the base string are the query, the form body and the oauth_ header
            // values; oauth_signature is left out because it is the value under test.
            var all = Form(request.RawUrl.Split('?')[1]).Concat(Form(Encoding.ASCII.GetString(request.Body)))
                .Concat(oauth.Where(p => p.Key != "oauth_signature"));
            Assert.Contains(all, p => p.Key == "name" && p.Value == "Tom & Jerry=café/1");
            // Each key and value is percent-encoded, then the encoded pairs are sorted by ordinal
            // comparison of the whole "key=value" text and joined with '&'.
            var normalized = string.Join("&", all.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)).OrderBy(s => s, StringComparer.Ordinal));
            // The URL part drops the query string, which is already carried in the parameters;
            // method, URL and normalized parameters are joined by '&' after the last two are
            // encoded once more.
            var baseString = "POST&" + Uri.EscapeDataString(baseUrl + "/api/2/") + "&" + Uri.EscapeDataString(normalized);
            // The key is the encoded consumer secret and the encoded token secret joined by '&',
            // here "c%20s&t%26s".
            var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Uri.EscapeDataString("c s") + "&" + Uri.EscapeDataString("t&s")));
            Assert.Equal(Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString))), oauth["oauth_signature"]);
        }

        [Fact]
        public void ImportSendsFileAsMultipartAndReadsReply()
        {
            string baseUrl;
            // The canned reply has status code 0 and one data element with uuid d-1, which must
            // surface as response.Data.Uuid.
            var server = ServeOnce("<?xml version=\"1.0\"?><response><status><code>0</code><message>OK</message></status><params/><data><uuid>d-1</uuid></data></response>", out baseUrl);
            var file = Path.GetTempFileName();
            File.WriteAllText(file, "%PDF-test");
            // The file is read from File.Path when the request is sent, so the temp file must
            // exist until MakeRequest returns.
            var import = new LanroMex.Fdp.Request.Requests.LinkedDocuments.Import();
            import.Data.ExternalId = "doc1";
            import.Data.Name = "a.pdf";
            import.Data.UserUuid = "u1";
            import.Data.CategoryUuid = "c1";
            import.Data.File.Mime = "application/pdf";
            import.Data.File.Path = file;

            LanroMex.Api.Server api = new LanroMex.Fdp.Server(baseUrl, new Consumer("ck", "cs"), new AccessToken("tk", "ts"));
            LanroMex.Fdp.Response.Responses.LinkedDocument response = api.MakeRequest(import);
            var request = server.Result;
            File.Delete(file);

            Assert.Equal("d-1", response.Data.Uuid);
            Assert.Equal("/api/2/?fmt=Xml&method=linkeddocuments.import", request.RawUrl);
            Assert.StartsWith("multipart/form-data; boundary=", request.ContentType);
            var body = Encoding.UTF8.GetString(request.Body);
            Assert.Contains("name=\"external_id\"\r\n\r\ndoc1\r\n", body);
            // The file part carries the temp file's own name and the given MIME type, with its
            // bytes between the blank line and the closing CRLF.
            Assert.Contains("name=\"file\"; filename=\"" + Path.GetFileName(file) + "\"\r\nContent-Type: application/pdf\r\n\r\n%PDF-test\r\n", body);
        }

        [Fact]
        public void UsersReplyGivesOneItemPerDataElement()
        {
            var xml = new XmlDocument();
            xml.LoadXml("<response><status><code>0</code><message>OK</message></status><params><external_id>s1</external_id></params>"
                + "<data><uuid>u-1</uuid><external_id>s1</external_id></data><data><uuid>u-2</uuid><external_id>s1</external_id></data></response>");
            var users = new LanroMex.Fdp.Response.Responses.Users();

            // The two data elements give two items in their document order, and each child of
            // params becomes a dictionary entry keyed by its element name.
            users.LoadXml(xml);

            Assert.Equal(0, users.Status.Code);
            Assert.Equal("s1", users.Parameters["external_id"]);
            Assert.Equal(new[] { "u-1", "u-2" }, users.Data.ToList().Select(u => u.Uuid));
        }
    }
}
