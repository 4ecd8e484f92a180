/*
 * What Server needs from a response: creation through new() and filling from XML.
 */
using System.Collections.Generic;
using System.Xml;
using LanroMex.Api.Response.Objects;

namespace LanroMex.Api.Response.Responses
{
	public interface IBase
	{
		ResponseStatus Status { get; set; }
		Dictionary<string, string> Parameters { get; }

		void LoadXml(XmlDocument xmlDocument);
	}
}
