using System.Net;
using LanroMex.Api.Response;
using LanroMex.OAuth.OAuth1;

namespace LanroMex.Fdp
{
	/// <summary>
	/// Client of the platform's API 2 (FDP methods). The short constructor uses no proxy and the
	/// standard API 2 paths.
	/// </summary>
	public class Server : Api.Server
	{
		#region Construction

		public Server(string baseUrl, Consumer consumer, AccessToken accessToken)
			: this(baseUrl, new WebProxy(), consumer, accessToken, "/api/2/", "/api/2/oauth1.php/request-token", "/app/oauthconsent", "/api/2/oauth1.php/access-token")
		{
		}

		public Server(string baseUrl, WebProxy proxy, Consumer consumer, AccessToken accessToken, string apiPath, string requestTokenUri, string userAuthorizationUri, string accessTokenUri)
			: base(baseUrl, proxy, apiPath, requestTokenUri, userAuthorizationUri, accessTokenUri, consumer, accessToken)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sends a signed users.search without parameters: a rejected signature or token fails
		/// with a ResponseException, otherwise the reply's status is returned.
		/// </summary>
		public override ResponseStatus ValidateOAuth()
		{
			return MakeRequest(new Request.Requests.Users.Search()).Status;
		}

		#endregion
	}
}
