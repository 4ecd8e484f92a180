/*
 * Reply data for both category requests, read from the uuid and name nodes.
 */
using LanroMex.Api.Response.Attributes;

namespace LanroMex.Fdp.Response.Objects
{
	/// <summary>
	/// A document category.
	/// </summary>
	public class LinkedDocumentCategory : Api.Response.Objects.Base
	{
		[Node("uuid")]
		public string Uuid { get; set; }

		[Node("name")]
		public string Name { get; set; }
	}
}
