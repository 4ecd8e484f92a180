using LanroMex.Api.Response.Attributes;

namespace LanroMex.Fdp.Response.Objects
{
	/// <summary>
	/// A stored document.
	/// </summary>
	public class LinkedDocument : Api.Response.Objects.Base
	{
		[Node("uuid")]
		public string Uuid { get; set; }
	}
}
