/*
 * Runs the OAuth 1.0a handshake and signed calls. GetRequestToken, AuthorizeRequestToken and
 * GetAccessToken run in that order to turn a consumer into an access token, and the
 * MakeSecureRequest methods then use that token. Each outgoing call goes through Send, which asks
 * Sign for the final URI and OAuth fields, then writes a form or multipart body. The proxy and the
 * three token URIs are fixed at construction and shared by all calls.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace LanroMex.OAuth.OAuth1
{
	/// <summary>
	/// OAuth 1.0a client (RFC 5849, HMAC-SHA1): the request-token, authorisation and access-token
	/// steps, and signed requests sent through the proxy.
	/// </summary>
	public class Provider
	{
		#region Variable Declarations

		/// <summary>
		/// Must be absolute, because GetRequestToken wraps it in new Uri, which throws on a
		/// relative string.
		/// </summary>
		private readonly string requestTokenUri;
		/// <summary>
		/// Used as plain text, so AuthorizeRequestToken appends "?" straight after it.
		/// </summary>
		private readonly string userAuthorizationUri;
		private readonly string accessTokenUri;

		#endregion

		#region Construction

		public Provider(WebProxy proxy, string requestTokenUri, string userAuthorizationUri, string accessTokenUri)
		{
			Proxy = proxy;
			this.requestTokenUri = requestTokenUri;
			this.userAuthorizationUri = userAuthorizationUri;
			this.accessTokenUri = accessTokenUri;
		}

		#endregion

		#region Properties

		/// <summary>
		/// When null, Send leaves each request on its default proxy.
		/// </summary>
		public WebProxy Proxy { get; private set; }

		#endregion

		#region Methods

		/// <summary>
		/// POSTs to the request-token URI signed with the consumer only; parameters named oauth_*
		/// (e.g. oauth_callback) travel with the OAuth fields.
		/// </summary>
		public RequestToken GetRequestToken(Consumer consumer, Parameters parameters)
		{
			// The reply is form-encoded. A missing oauth_token or oauth_token_secret key yields
			// null, so the token then holds nulls. With no token, the HMAC key is
			// "consumerSecret&".
			var reply = HttpUtility.ParseQueryString(ReadString(Send(HttpMethod.POST, new Uri(requestTokenUri), consumer, null, null, parameters, OAuthLocation.Header)));
			return new RequestToken(reply["oauth_token"], reply["oauth_token_secret"]);
		}

		/// <summary>
		/// The address where the user authorises the request token.
		/// </summary>
		public string AuthorizeRequestToken(RequestToken requestToken)
		{
			// Encode turns a null key into an empty value.
			return userAuthorizationUri + "?oauth_token=" + Parameters.Encode(requestToken.Key);
		}

		/// <summary>
		/// Exchanges the authorised request token and its verifier for an access token. The
		/// location Get sends a GET with the OAuth fields in the query string, otherwise a POST.
		/// </summary>
		public AccessToken GetAccessToken(Consumer consumer, RequestToken requestToken, string oauthVerifier, OAuthLocation location)
		{
			var parameters = new Parameters();
			parameters.AddParameter(new Parameter("oauth_verifier", oauthVerifier));
			// Both Header and Post locations send a POST; only Get switches to GET.
			var method = location == OAuthLocation.Get ? HttpMethod.GET : HttpMethod.POST;
			// The request-token secret becomes the token half of the HMAC key.
			var reply = HttpUtility.ParseQueryString(ReadString(Send(method, new Uri(accessTokenUri), consumer, requestToken.Key, requestToken.Secret, parameters, location)));
			return new AccessToken(reply["oauth_token"], reply["oauth_token_secret"]);
		}

		/// <summary>
		/// Sends the signed request and returns the reply text. With returnUrl set nothing is sent:
		/// the signed request URI is returned instead (meant for OAuthLocation.Get).
		/// </summary>
		public string MakeSecureRequestString(HttpMethod httpMethod, Uri uri, Consumer consumer, AccessToken accessToken, Parameters parameters, OAuthLocation location, bool returnUrl = false)
		{
			if (returnUrl)
			{
				string authorization;
				Parameters body;
				// Only the URI is kept. With Header or Post location the signature goes to the
				// discarded authorization or body, so only Get yields a signed URI.
				return Sign(httpMethod, uri, consumer, TokenKey(accessToken), TokenSecret(accessToken), parameters, location, out authorization, out body).AbsoluteUri;
			}
			return ReadString(Send(httpMethod, uri, consumer, TokenKey(accessToken), TokenSecret(accessToken), parameters, location));
		}

		public Stream MakeSecureRequestStream(HttpMethod httpMethod, Uri uri, Consumer consumer, AccessToken accessToken, Parameters parameters, OAuthLocation location)
		{
			// Disposing the returned stream is left to the caller.
			return Send(httpMethod, uri, consumer, TokenKey(accessToken), TokenSecret(accessToken), parameters, location).GetResponseStream();
		}

		private static string TokenKey(AccessToken accessToken)
		{
			// A null token means no oauth_token field and an empty token secret in the HMAC key.
			return accessToken == null ? null : accessToken.Key;
		}

		private static string TokenSecret(AccessToken accessToken)
		{
			return accessToken == null ? null : accessToken.Secret;
		}

		private static string ReadString(WebResponse response)
		{
			// Disposes the response after reading, including when reading throws.
			using (response)
			using (var reader = new StreamReader(response.GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}

		/// <summary>
		/// Signs and sends. POST bodies are form-urlencoded, or multipart/form-data when a file
		/// parameter is present (its parts are then not signed).
		/// </summary>
		private WebResponse Send(HttpMethod httpMethod, Uri uri, Consumer consumer, string tokenKey, string tokenSecret, Parameters parameters, OAuthLocation location)
		{
			string authorization;
			Parameters body;
			// Sign sends non-oauth parameters to the query for GET and to the body otherwise.
			var requestUri = Sign(httpMethod, uri, consumer, tokenKey, tokenSecret, parameters, location, out authorization, out body);

			var request = (HttpWebRequest)WebRequest.Create(requestUri);
			request.Method = httpMethod.ToString();
			if (Proxy != null)
			{
				request.Proxy = Proxy;
			}
			// Only the Header location produces an Authorization value.
			if (authorization != null)
			{
				request.Headers[HttpRequestHeader.Authorization] = authorization;
			}
			if (httpMethod == HttpMethod.POST)
			{
				byte[] content;
				// Any file parameter switches the whole body to multipart.
				if (body.Any(p => p.IsFile))
				{
					// A fresh GUID per request keeps the boundary unlikely to occur inside the
					// content.
					var boundary = "----LanroMex" + Guid.NewGuid().ToString("N");
					request.ContentType = "multipart/form-data; boundary=" + boundary;
					content = CreateMultipart(body, boundary);
				}
				else
				{
					request.ContentType = "application/x-www-form-urlencoded";
					// ASCII suffices because CreateQueryString percent-encodes every byte outside
					// A-Z a-z 0-9 - . _ ~.
					content = Encoding.ASCII.GetBytes(body.CreateQueryString());
				}
				// Set before the stream opens, so the whole body is built in memory first.
				request.ContentLength = content.Length;
				using (var stream = request.GetRequestStream())
				{
					stream.Write(content, 0, content.Length);
				}
			}
			// HttpWebRequest throws WebException for error status codes, so those never reach the
			// callers' readers.
			return request.GetResponse();
		}

		private static byte[] CreateMultipart(Parameters body, string boundary)
		{
			using (var stream = new MemoryStream())
			{
				Action<string> write = text => { var bytes = Encoding.UTF8.GetBytes(text); stream.Write(bytes, 0, bytes.Length); };
				foreach (var parameter in body)
				{
					// Each part starts "--boundary", then Content-Disposition with the field name,
					// and a filename for files.
					write("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + parameter.Name + "\"");
					if (parameter.IsFile)
					{
						write("; filename=\"" + Path.GetFileName(parameter.FilePath) + "\"\r\nContent-Type: " + parameter.ContentType + "\r\n\r\n");
						// Reads the whole file into memory, so file size is bounded by memory.
						var bytes = File.ReadAllBytes(parameter.FilePath);
						stream.Write(bytes, 0, bytes.Length);
					}
					else
					{
						// The blank line ends the part headers; text values are written unencoded
						// as UTF-8.
						write("\r\n\r\n" + parameter.Value);
					}
					write("\r\n");
				}
				// The closing delimiter ends with "--".
				write("--" + boundary + "--\r\n");
				return stream.ToArray();
			}
		}

		/// <summary>
		/// Builds the OAuth fields and the HMAC-SHA1 signature over the query, OAuth and
		/// form-body parameters (RFC 5849 section 3.4). Returns the URI to request; the OAuth fields
		/// end up in authorization (Header), the query string (Get) or the body (Post).
		/// </summary>
		private static Uri Sign(HttpMethod httpMethod, Uri uri, Consumer consumer, string tokenKey, string tokenSecret, Parameters parameters, OAuthLocation location, out string authorization, out Parameters body)
		{
			var oauth = new Parameters();
			oauth.AddParameter(new Parameter("oauth_consumer_key", consumer.Key));
			// A GUID in "N" format gives 32 hex digits, unique per request.
			oauth.AddParameter(new Parameter("oauth_nonce", Guid.NewGuid().ToString("N")));
			oauth.AddParameter(new Parameter("oauth_signature_method", "HMAC-SHA1"));
			// Whole seconds since the Unix epoch, with the fraction truncated.
			oauth.AddParameter(new Parameter("oauth_timestamp", ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds).ToString(CultureInfo.InvariantCulture)));
			oauth.AddParameter(new Parameter("oauth_version", "1.0"));
			// An empty key leaves oauth_token out, as in the request-token step.
			if (!string.IsNullOrEmpty(tokenKey))
			{
				oauth.AddParameter(new Parameter("oauth_token", tokenKey));
			}

			var query = new Parameters();
			body = new Parameters();
			foreach (var parameter in parameters ?? new Parameters())
			{
				// Ordinal prefix match: oauth_callback and oauth_verifier join the OAuth fields,
				// so they are signed and placed wherever location puts them.
				if (parameter.Name.StartsWith("oauth_", StringComparison.Ordinal))
				{
					oauth.AddParameter(parameter);
				}
				else if (httpMethod == HttpMethod.GET)
				{
					query.AddParameter(parameter);
				}
				else
				{
					body.AddParameter(parameter);
				}
			}

			// Any query already on uri is decoded and signed too.
			var signed = uri.Query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries)
				.Select(pair => pair.Split(new[] { '=' }, 2))
				.Select(pair => new Parameter(HttpUtility.UrlDecode(pair[0]), pair.Length > 1 ? HttpUtility.UrlDecode(pair[1]) : string.Empty))
				.Concat(oauth).Concat(query);
			// Multipart parts are left out of the signature; only form-urlencoded bodies are
			// signed.
			if (!body.Any(p => p.IsFile))
			{
				signed = signed.Concat(body);
			}
			// Sorting is by encoded name, then value. For example b=2, a=1 and a=0 become
			// "a=0&a=1&b=2".
			var normalized = string.Join("&", signed
				.Select(p => new[] { Parameters.Encode(p.Name), Parameters.Encode(p.Value) })
				.OrderBy(p => p[0], StringComparer.Ordinal).ThenBy(p => p[1], StringComparer.Ordinal)
				.Select(p => p[0] + "=" + p[1]));
			// Lowercases scheme and host, drops a default port and drops the query, since query
			// pairs are already in normalized.
			var baseUri = uri.Scheme.ToLowerInvariant() + "://" + uri.Host.ToLowerInvariant() + (uri.IsDefaultPort ? string.Empty : ":" + uri.Port.ToString(CultureInfo.InvariantCulture)) + uri.AbsolutePath;
			// The normalized string is encoded again here, so its "=" and "&" appear as %3D and
			// %26.
			var baseString = httpMethod.ToString() + "&" + Parameters.Encode(baseUri) + "&" + Parameters.Encode(normalized);

			// The key is encodedConsumerSecret&encodedTokenSecret; a null token secret leaves a
			// trailing "&".
			using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Parameters.Encode(consumer.Secret) + "&" + Parameters.Encode(tokenSecret))))
			{
				// Added after hashing, so the signature is never part of its own base string.
				oauth.AddParameter(new Parameter("oauth_signature", Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)))));
			}

			authorization = null;
			switch (location)
			{
				case OAuthLocation.Header:
					// Each field is written as name="value", joined by ", " after the "OAuth "
					// prefix.
					authorization = "OAuth " + string.Join(", ", oauth.Select(p => Parameters.Encode(p.Name) + "=\"" + Parameters.Encode(p.Value) + "\""));
					break;
				case OAuthLocation.Get:
					// For Get, the OAuth fields, signature included, join the query string.
					foreach (var parameter in oauth)
					{
						query.AddParameter(parameter);
					}
					break;
				case OAuthLocation.Post:
					// For Post, the fields are written into the request body by Send.
					foreach (var parameter in oauth)
					{
						body.AddParameter(parameter);
					}
					break;
			}

			var queryString = query.CreateQueryString();
			// With nothing to add, the original uri is returned unchanged.
			if (queryString.Length == 0)
			{
				return uri;
			}
			// Appends with "&" when uri already has a query, otherwise with "?".
			return new Uri(uri.AbsoluteUri + (uri.Query.Length == 0 ? "?" : "&") + queryString);
		}

		#endregion
	}
}
