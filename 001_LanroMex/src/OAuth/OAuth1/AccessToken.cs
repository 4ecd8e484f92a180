namespace LanroMex.OAuth.OAuth1
{
	/// <summary>
	/// OAuth 1.0a token that signs API requests; an empty one (no key) signs with the consumer only.
	/// </summary>
	public class AccessToken
	{
		#region Construction

		public AccessToken()
		{
		}

		public AccessToken(string key, string secret)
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
