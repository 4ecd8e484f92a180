using LanroMex.Api.Response.Attributes;

namespace LanroMex.Fdp.Response.Objects
{
	/// <summary>
	/// An open extract session.
	/// </summary>
	public class Extract : Api.Response.Objects.Base
	{
		[Node("uuid")]
		public string Uuid { get; set; }
	}
}
