using LanroMex.Api.Response.Attributes;

namespace LanroMex.Fdp.Response.Objects
{
	/// <summary>
	/// A stored extract file: its name and size in bytes.
	/// </summary>
	public class UploadedFile : Api.Response.Objects.Base
	{
		[Node("name")]
		public string Name { get; set; }

		[Node("size")]
		public int Size { get; set; }
	}
}
