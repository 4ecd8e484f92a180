// Stands in for the learning-platform server: one HTTP request taken apart (query, OAuth header, form or multipart body).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace Platform
{
	class UploadedFile
	{
		public string Name, FileName, ContentType;
		public byte[] Content;
	}

	class Call
	{
		public string Method, Path, BaseUri;
		/// <summary>Query parameters, in order (decoded).</summary>
		public readonly List<KeyValuePair<string, string>> QueryParams;
		/// <summary>oauth_* fields from the Authorization header (decoded, realm left out).</summary>
		public readonly List<KeyValuePair<string, string>> HeaderParams = new List<KeyValuePair<string, string>>();
		/// <summary>application/x-www-form-urlencoded body parameters (signed).</summary>
		public readonly List<KeyValuePair<string, string>> FormParams = new List<KeyValuePair<string, string>>();
		/// <summary>text parts of a multipart/form-data body (not signed).</summary>
		public readonly List<KeyValuePair<string, string>> PartParams = new List<KeyValuePair<string, string>>();
		public readonly List<UploadedFile> Files = new List<UploadedFile>();

		public Call(HttpListenerRequest req)
		{
			Method = req.HttpMethod.ToUpperInvariant();
			string raw = req.RawUrl;
			if (raw.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || raw.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				raw = new Uri(raw).PathAndQuery;
			int q = raw.IndexOf('?');
			Path = q < 0 ? raw : raw.Substring(0, q);
			QueryParams = ParseForm(q < 0 ? "" : raw.Substring(q + 1));

			// RFC 5849 3.4.1.2: scheme and host lower case, default port left out
			string scheme = req.IsSecureConnection ? "https" : "http";
			string host = (req.Headers["Host"] ?? req.Url.Authority).ToLowerInvariant();
			if ((scheme == "http" && host.EndsWith(":80")) || (scheme == "https" && host.EndsWith(":443")))
				host = host.Substring(0, host.LastIndexOf(':'));
			BaseUri = scheme + "://" + host + Path;

			string auth = req.Headers["Authorization"];
			if (auth != null && auth.TrimStart().StartsWith("OAuth ", StringComparison.OrdinalIgnoreCase))
				foreach (string field in auth.TrimStart().Substring(6).Split(','))
				{
					int eq = field.IndexOf('=');
					if (eq < 0)
						continue;
					string name = field.Substring(0, eq).Trim(), value = field.Substring(eq + 1).Trim();
					if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
						value = value.Substring(1, value.Length - 2);
					if (name != "realm")
						HeaderParams.Add(new KeyValuePair<string, string>(Uri.UnescapeDataString(name), Uri.UnescapeDataString(value)));
				}

			byte[] body;
			using (var ms = new MemoryStream())
			{
				req.InputStream.CopyTo(ms);
				body = ms.ToArray();
			}
			string contentType = req.ContentType ?? "";
			if (contentType.StartsWith("application/x-www-form-urlencoded", StringComparison.OrdinalIgnoreCase))
				FormParams = ParseForm(Encoding.UTF8.GetString(body));
			else if (contentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
				ParseMultipart(body, Attribute(contentType, "boundary"));
		}

		/// <summary>An oauth_* field, from the header or the query.</summary>
		public string OAuth(string name)
		{
			foreach (var p in HeaderParams.Concat(QueryParams))
				if (p.Key == name)
					return p.Value;
			return null;
		}

		public string Query(string name)
		{
			foreach (var p in QueryParams)
				if (p.Key == name)
					return p.Value;
			return null;
		}

		/// <summary>The method's own parameters: query (without fmt, method, oauth_*), form and multipart text parts.</summary>
		public IEnumerable<KeyValuePair<string, string>> Parameters
		{
			get
			{
				return QueryParams.Where(p => p.Key != "fmt" && p.Key != "method").Concat(FormParams).Concat(PartParams)
					.Where(p => !p.Key.StartsWith("oauth_"));
			}
		}

		public string Param(string name)
		{
			foreach (var p in Parameters)
				if (p.Key == name)
					return p.Value;
			return null;
		}

		public UploadedFile File(string name)
		{
			return Files.FirstOrDefault(f => f.Name == name);
		}

		static List<KeyValuePair<string, string>> ParseForm(string text)
		{
			var list = new List<KeyValuePair<string, string>>();
			foreach (string pair in text.Split('&'))
			{
				if (pair == "")
					continue;
				int eq = pair.IndexOf('=');
				string name = eq < 0 ? pair : pair.Substring(0, eq), value = eq < 0 ? "" : pair.Substring(eq + 1);
				list.Add(new KeyValuePair<string, string>(HttpUtility.UrlDecode(name, Encoding.UTF8), HttpUtility.UrlDecode(value, Encoding.UTF8)));
			}
			return list;
		}

		/// <summary>Value of name=value or name="value" in a header such as Content-Type or Content-Disposition.</summary>
		static string Attribute(string header, string name)
		{
			foreach (string piece in header.Split(';'))
			{
				string p = piece.Trim();
				if (p.StartsWith(name + "=", StringComparison.OrdinalIgnoreCase))
					return p.Substring(name.Length + 1).Trim('"');
			}
			return null;
		}

		void ParseMultipart(byte[] body, string boundary)
		{
			if (string.IsNullOrEmpty(boundary))
				return;
			byte[] delimiter = Encoding.ASCII.GetBytes("\r\n--" + boundary);
			// the first delimiter may open the body without a line break before it
			byte[] opening = delimiter.Skip(2).ToArray();
			int start;
			if (body.Length >= opening.Length && body.Take(opening.Length).SequenceEqual(opening))
				start = opening.Length;
			else if ((start = IndexOf(body, delimiter, 0)) < 0)
				return;
			else
				start += delimiter.Length;
			while (true)
			{
				if (start + 2 > body.Length || (body[start] == '-' && body[start + 1] == '-'))
					break;
				while (start < body.Length && body[start] != '\n')
					start++;
				start++;
				int next = IndexOf(body, delimiter, start);
				if (next < 0)
					break;
				int headerEnd = IndexOf(body, Encoding.ASCII.GetBytes("\r\n\r\n"), start);
				if (headerEnd < 0 || headerEnd > next)
				{
					start = next + delimiter.Length;
					continue;
				}
				string disposition = null, type = null;
				foreach (string h in Encoding.UTF8.GetString(body, start, headerEnd - start).Split(new[] { "\r\n" }, StringSplitOptions.None))
				{
					if (h.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase))
						disposition = h.Substring(20).Trim();
					else if (h.StartsWith("Content-Type:", StringComparison.OrdinalIgnoreCase))
						type = h.Substring(13).Trim();
				}
				int contentStart = headerEnd + 4;
				var content = new byte[next - contentStart];
				Array.Copy(body, contentStart, content, 0, content.Length);
				string name = disposition == null ? null : Attribute(disposition, "name");
				string fileName = disposition == null ? null : Attribute(disposition, "filename");
				if (name != null)
				{
					if (fileName != null)
						Files.Add(new UploadedFile { Name = name, FileName = fileName, ContentType = type, Content = content });
					else
						PartParams.Add(new KeyValuePair<string, string>(name, Encoding.UTF8.GetString(content)));
				}
				start = next + delimiter.Length;
			}
		}

		static int IndexOf(byte[] hay, byte[] needle, int from)
		{
			for (int i = from; i <= hay.Length - needle.Length; i++)
			{
				int j = 0;
				while (j < needle.Length && hay[i + j] == needle[j])
					j++;
				if (j == needle.Length)
					return i;
			}
			return -1;
		}
	}
}
