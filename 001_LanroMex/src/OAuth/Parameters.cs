using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace LanroMex.OAuth
{
	/// <summary>
	/// Ordered set of request parameters.
	/// </summary>
	public class Parameters : IEnumerable<Parameter>
	{
		private readonly List<Parameter> items = new List<Parameter>();

		#region Methods

		public void AddParameter(Parameter parameter)
		{
			items.Add(parameter);
		}

		/// <summary>
		/// Joins the text parameters in insertion order as name=value pairs with '&amp;', each part
		/// percent-encoded per RFC 3986. For example fmt=Xml and method=x give "fmt=Xml&amp;method=x".
		/// </summary>
		public string CreateQueryString()
		{
			var builder = new StringBuilder();
			foreach (var parameter in items)
			{
				if (parameter.IsFile)
				{
					continue;
				}
				if (builder.Length > 0)
				{
					builder.Append('&');
				}
				builder.Append(Encode(parameter.Name)).Append('=').Append(Encode(parameter.Value));
			}
			return builder.ToString();
		}

		/// <summary>
		/// RFC 3986 percent-encoding of the UTF-8 bytes: only A-Z a-z 0-9 - . _ ~ stay as they are.
		/// </summary>
		public static string Encode(string value)
		{
			var builder = new StringBuilder();
			foreach (var b in Encoding.UTF8.GetBytes(value ?? string.Empty))
			{
				if ((b >= 'A' && b <= 'Z') || (b >= 'a' && b <= 'z') || (b >= '0' && b <= '9') || b == '-' || b == '.' || b == '_' || b == '~')
				{
					builder.Append((char)b);
				}
				else
				{
					builder.Append('%').Append(b.ToString("X2"));
				}
			}
			return builder.ToString();
		}

		public IEnumerator<Parameter> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}

		#endregion
	}
}
