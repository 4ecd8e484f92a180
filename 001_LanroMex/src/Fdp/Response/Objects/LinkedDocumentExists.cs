using LanroMex.Api.Response.Attributes;

namespace LanroMex.Fdp.Response.Objects
{
	/// <summary>
	/// Whether a document exists: 1 yes, 0 no.
	/// </summary>
	public class LinkedDocumentExists : Api.Response.Objects.Base
	{
		[Node("exists")]
		public int Exists { get; set; }
	}
}
