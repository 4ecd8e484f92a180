/*
 * Base for an OAuth 1 API client: it builds a Provider from endpoint paths joined to the base URL,
 * runs the token exchange, and sends API calls through the Provider. GetOAuthRequestToken must run
 * before GetOAuthAuthorizationUri and GetOAuthAccessToken, because both use the request token it
 * stores. A typed call flows through MakeRequestXml and MakeRequestString to the Provider, and the
 * parsed XmlDocument is loaded into a new response object.
 */
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;
using LanroMex.Api.Response.Exceptions;
using LanroMex.Api.Response.Responses;
using LanroMex.OAuth;
using LanroMex.OAuth.OAuth1;

namespace LanroMex.Api
{
	public abstract class Server
	{
		#region Variable Declarations

		private string apiPath;

		#endregion

		#region Enumerations

		public enum RequestFormat { Xml, Json, Raw }
		protected enum ReturnType { String, Stream }

		#endregion

		#region Properties

		public AccessToken AccessToken { get; protected set; }
		public WebProxy Proxy { get { return Provider.Proxy; } }

		public string BaseUrl { get; protected set; }
		protected Provider Provider { get; set; }
		protected Consumer Consumer { get; set; }
		private RequestToken RequestToken { get; set; }

		#endregion

		#region Methods

		public abstract Response.ResponseStatus ValidateOAuth();
		#region Oauth Methods

		/// <summary>
		/// The paths are appended to baseUrl as plain text with no slash inserted, so a base "X/"
		/// and a path "token" give "X/token".
		/// </summary>
		protected Server(string baseUrl, WebProxy proxy, string apiPath, string requestTokenUri, string userAuthorizationUri, string accessTokenUri, Consumer consumer, AccessToken accessToken)
		{
			requestTokenUri = string.Format(CultureInfo.InvariantCulture, "{0}{1}", baseUrl, requestTokenUri);
			userAuthorizationUri = string.Format(CultureInfo.InvariantCulture, "{0}{1}", baseUrl, userAuthorizationUri);
			accessTokenUri = string.Format(CultureInfo.InvariantCulture, "{0}{1}", baseUrl, accessTokenUri);

			Provider = new Provider(proxy, requestTokenUri, userAuthorizationUri, accessTokenUri);

			BaseUrl = baseUrl;
			this.apiPath = apiPath;

			Consumer = consumer;
			AccessToken = accessToken;
		}

		public void GetOAuthRequestToken()
		{
			// "oob" is the OAuth 1 out-of-band callback value, so no callback URL is given.
			GetOAuthRequestToken("oob");
		}

		public void GetOAuthRequestToken(string callback)
		{
			var parameters = new Parameters();

			parameters.AddParameter(new Parameter("oauth_callback", callback));
			parameters.AddParameter(new Parameter("oauth_realm", BaseUrl));

			RequestToken = Provider.GetRequestToken(Consumer, parameters);
		}

		public string GetOAuthAuthorizationUri()
		{
			return Provider.AuthorizeRequestToken(RequestToken);
		}

		public AccessToken GetOAuthAccessToken(string oauthVerifier)
		{
			// Stores the result in AccessToken, so later API calls are made with it.
			AccessToken = Provider.GetAccessToken(Consumer, RequestToken, oauthVerifier, OAuthLocation.Get);
			return AccessToken;
		}

		public void ResetOAuthAccessToken()
		{
			AccessToken = new AccessToken();
		}

		protected string GetOAuthLoginUrl(Uri oauthLoginUri)
		{
			var parameters = new Parameters();
			// "+" is escaped after the string is built, so it isn't read back as a space when the
			// URL is decoded.
			return Provider.MakeSecureRequestString(HttpMethod.GET, oauthLoginUri, Consumer, AccessToken, parameters, OAuthLocation.Get, true).Replace("+", "%2B");
		}
		#endregion
		#region Request Methods

		public TResponse MakeRequest<TResponse>(Request.Requests.IBase<TResponse> request) where TResponse : Response.Responses.IBase, new()
		{
			return MakeRequest<TResponse>(request.HttpMethod, request.FrogMethod, request.GenerateParameters());
		}

		protected T MakeRequest<T>(HttpMethod httpMethod, string frogMethod, Parameters parameters) where T : Response.Responses.IBase, new()
		{
			var iResponse = new T();
			try
			{
				iResponse.LoadXml(MakeRequestXml(httpMethod, frogMethod, parameters));
			}
			catch (XmlException exception)
			{
				throw new ResponseException(exception.Message);
			}
			catch (WebException firstWebException)
			{
				try
				{
					// One retry after a fixed five-second wait; if the retry also fails, the first
					// failure's message is reported. Non-web exceptions from the retry propagate
					// unchanged.
					Thread.Sleep(5000);
					iResponse.LoadXml(MakeRequestXml(httpMethod, frogMethod, parameters));
				}
				catch (WebException)
				{
					throw new ResponseException(firstWebException.Message);
				}
			}
			return iResponse;
		}

		protected string MakeRequestString(HttpMethod httpMethod, string frogMethod, Parameters parameters, RequestFormat format)
		{
			return (string)MakeRequest(ReturnType.String, httpMethod, frogMethod, parameters, format);
		}

		protected Stream MakeRequestStream(HttpMethod httpMethod, string frogMethod, Parameters parameters, RequestFormat format)
		{
			return (Stream)MakeRequest(ReturnType.Stream, httpMethod, frogMethod, parameters, format);
		}
		protected object MakeRequest(ReturnType returnType, HttpMethod httpMethod, string frogMethod, Parameters parameters, RequestFormat format)
		{
			// fmt and method always go in the URL query string, apart from the request's own
			// parameters.
			var baseParms = new Parameters();
			baseParms.AddParameter(new Parameter("fmt", format.ToString()));
			baseParms.AddParameter(new Parameter("method", frogMethod));

			var requestUri = new Uri(string.Format("{0}{1}?{2}", BaseUrl, apiPath, baseParms.CreateQueryString()));
			// POST maps to Header and GET to Get; Header is also the default for any other verb
			// value.
			var location = OAuthLocation.Header;
			switch (httpMethod)
			{
				case HttpMethod.POST:
					location = OAuthLocation.Header;
					break;
				case HttpMethod.GET:
					location = OAuthLocation.Get;
					break;
			}
			switch (returnType)
			{
				case ReturnType.String:
					return Provider.MakeSecureRequestString(httpMethod, requestUri, Consumer, AccessToken, parameters, location);
				case ReturnType.Stream:
					return Provider.MakeSecureRequestStream(httpMethod, requestUri, Consumer, AccessToken, parameters, location);
			}
			throw new Exception();
		}

		protected XmlDocument MakeRequestXml(HttpMethod httpMethod, string frogMethod, Parameters parameters)
		{
			var xmlString = MakeRequestString(httpMethod, frogMethod, parameters, RequestFormat.Xml);

			var xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.LoadXml(xmlString);
			}
			catch (XmlException)
			{
				// On a parse failure, anything before an XML declaration is dropped and parsing is
				// retried, so "junk<?xml version=\"1.0\"?><r/>" loads from the declaration on.
				var index = xmlString.IndexOf("<?xml version=\"1.0\"?>", StringComparison.Ordinal);
				if (index == -1)
				{
					// With no declaration, the error shows the text up to the first CRLF, or the
					// first 100 characters when there is none, and carries the full response in
					// Data["response"].
					var sampleLength = xmlString.IndexOf("\r\n", StringComparison.Ordinal);
					if (sampleLength == -1)
					{
						sampleLength = (100 > xmlString.Length ? xmlString.Length : 100);
					}
					var firstLine = xmlString.Substring(0, sampleLength);
					var xmlException = new XmlException("Not an XML response:\r\n" + firstLine);
					xmlException.Data.Add("response", xmlString);
					throw xmlException;
				}
				var cleanedResponse = xmlString.Substring(index);
				// A second failure here propagates as XmlException, which the typed MakeRequest
				// turns into ResponseException.
				xmlDoc.LoadXml(cleanedResponse);
			}

			return xmlDoc;
		}
		#endregion
		#endregion
	}
}
