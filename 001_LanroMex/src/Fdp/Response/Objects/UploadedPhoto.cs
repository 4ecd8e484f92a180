using LanroMex.Api.Response.Attributes;

namespace LanroMex.Fdp.Response.Objects
{
	/// <summary>
	/// A stored photo: whose and its size in bytes.
	/// </summary>
	public class UploadedPhoto : Api.Response.Objects.Base
	{
		[Node("external_id")]
		public string ExternalId { get; set; }

		[Node("size")]
		public int Size { get; set; }
	}
}
