namespace LanroMex.OAuth.OAuth1
{
	/// <summary>
	/// Temporary OAuth 1.0a token, exchanged for an AccessToken once the user has authorised it.
	/// </summary>
	public class RequestToken
	{
		#region Construction

		public RequestToken(string key, string secret)
		{
			Key = key;
			Secret = secret;
		}

		#endregion

		#region Properties

		public string Key { get; private set; }
		public string Secret { get; private set; }

		#endregion
	}
}
