using System.Net;
using LanroMex.Api.Response;
using LanroMex.OAuth.OAuth1;

namespace LanroMex.Fos
{
	/// <summary>
	/// Client of a FrogOS platform: API 2 paths, no proxy.
	/// </summary>
	public class Server : Api.Server
	{
		#region Construction

		public Server(string baseUrl, Consumer consumer, AccessToken accessToken)
			: base(baseUrl, new WebProxy(), "/api/2/", "/api/2/oauth1.php/request-token", "/app/oauthconsent", "/api/2/oauth1.php/access-token", consumer, accessToken)
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Sends a signed users.search without parameters and returns the reply's status.
		/// </summary>
		public override ResponseStatus ValidateOAuth()
		{
			return MakeRequest(new Fdp.Request.Requests.Users.Search()).Status;
		}

		#endregion
	}
}
