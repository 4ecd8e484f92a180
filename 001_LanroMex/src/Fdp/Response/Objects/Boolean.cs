using LanroMex.Api.Response.Attributes;

namespace LanroMex.Fdp.Response.Objects
{
	/// <summary>
	/// A data element holding only true/false (or 1/0).
	/// </summary>
	public class Boolean : Api.Response.Objects.Base
	{
		[Node]
		public bool Content { get; set; }
	}
}
