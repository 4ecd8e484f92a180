namespace LanroMex.OAuth.OAuth1
{
	/// <summary>
	/// The client application's OAuth 1.0a key and secret.
	/// </summary>
	public class Consumer
	{
		#region Construction

		public Consumer(string key, string secret)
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
