/*
 * Parses a whole XML response: the status element, each child of params into a name-to-text
 * dictionary, and every data element into a single Data object.
 */
using System.Collections.Generic;
using System.Xml;
using LanroMex.Api.Response.Objects;

namespace LanroMex.Api.Response.Responses
{
	public abstract class Base<T> : IBase where T : Base, new()
	{
		private string originalResponse;

		public ResponseStatus Status { get; set; }
		public Dictionary<string, string> Parameters { get; private set; }
		public T Data { get; set; }

		public void LoadXml(XmlDocument xmlDocument)
		{
			originalResponse = xmlDocument.OuterXml;
			Status = new ResponseStatus(xmlDocument.SelectSingleNode("//status"));

			Parameters = new Dictionary<string, string>();
			foreach (XmlNode xmlNode in xmlDocument.SelectSingleNode("//params").ChildNodes)
			{
				// Dictionary.Add throws if params repeats an element name.
				Parameters.Add(xmlNode.Name, xmlNode.InnerText);
			}

			var xmlNodeList = xmlDocument.SelectNodes("//data");
			if (xmlNodeList == null || xmlNodeList.Count == 0)
			{
				return;
			}

			// Data stays null when the first data element is empty, so callers must check it
			// before use.
			if (!xmlNodeList[0].HasChildNodes)
			{
				return;
			}

			Data = new T();
			foreach (XmlNode xmlNode in xmlNodeList)
			{
				Data.LoadXml(xmlNode);
			}
		}
	}
}
