/*
 * Holds the code and message of a status element; the XML constructor parses code with the
 * invariant culture and requires both children to be present.
 */
using System.Globalization;
using System.Xml;

namespace LanroMex.Api.Response
{
	public class ResponseStatus
	{
		#region Construction

		public ResponseStatus(XmlNode xmlNode)
			: this(int.Parse(xmlNode["code"].InnerText, CultureInfo.InvariantCulture), xmlNode["message"].InnerText)
		{
		}

		public ResponseStatus(int code, string message)
		{
			Code = code;
			Message = message;
		}

		#endregion

		#region Properties

		public int Code { get; set; }
		public string Message { get; set; }

		#endregion
	}
}
