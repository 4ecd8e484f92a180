// Stands in for the learning-platform server: the OAuth 1.0a (RFC 5849) HMAC-SHA1 signature check it makes on each request.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Platform
{
	static class OAuth1
	{
		/// <summary>RFC 3986 percent-encoding of the UTF-8 bytes (unreserved characters kept).</summary>
		public static string Encode(string s)
		{
			var sb = new StringBuilder();
			foreach (byte b in Encoding.UTF8.GetBytes(s ?? ""))
			{
				char c = (char)b;
				if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '.' || c == '_' || c == '~')
					sb.Append(c);
				else
					sb.Append('%').Append(b.ToString("X2"));
			}
			return sb.ToString();
		}

		/// <summary>The signature base string: METHOD &amp; enc(base URI) &amp; enc(sorted, encoded parameters).</summary>
		public static string BaseString(string method, string baseUri, IEnumerable<KeyValuePair<string, string>> parameters)
		{
			var normalised = parameters.Where(p => p.Key != "oauth_signature")
				.Select(p => new KeyValuePair<string, string>(Encode(p.Key), Encode(p.Value)))
				.OrderBy(p => p.Key, StringComparer.Ordinal).ThenBy(p => p.Value, StringComparer.Ordinal)
				.Select(p => p.Key + "=" + p.Value);
			return method.ToUpperInvariant() + "&" + Encode(baseUri) + "&" + Encode(string.Join("&", normalised));
		}

		public static string Signature(string baseString, string consumerSecret, string tokenSecret)
		{
			using (var hmac = new HMACSHA1(Encoding.ASCII.GetBytes(Encode(consumerSecret) + "&" + Encode(tokenSecret))))
				return Convert.ToBase64String(hmac.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
		}

		/// <summary>Checks the request's signature with the given secrets; null when it holds, otherwise why not.
		/// Signed: query parameters, the header's oauth_* fields and a form-urlencoded body (multipart parts are not).</summary>
		public static string Check(Call call, string consumerSecret, string tokenSecret)
		{
			if (call.OAuth("oauth_signature_method") != "HMAC-SHA1")
				return "oauth_signature_method must be HMAC-SHA1";
			string version = call.OAuth("oauth_version");
			if (version != null && version != "1.0")
				return "oauth_version must be 1.0";
			long timestamp;
			if (!long.TryParse(call.OAuth("oauth_timestamp"), out timestamp) || string.IsNullOrEmpty(call.OAuth("oauth_nonce")))
				return "oauth_timestamp or oauth_nonce is missing";
			string signature = call.OAuth("oauth_signature");
			if (string.IsNullOrEmpty(signature))
				return "oauth_signature is missing";
			string baseString = BaseString(call.Method, call.BaseUri, call.QueryParams.Concat(call.HeaderParams).Concat(call.FormParams));
			string expected = Signature(baseString, consumerSecret, tokenSecret);
			if (expected != signature)
				return "Invalid signature; base string was " + baseString;
			return null;
		}
	}
}
