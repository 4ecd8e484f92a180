using LanroMex.Api.Request.Attributes;

namespace LanroMex.Fdp.Request.Objects.LinkedDocuments
{
	/// <summary>
	/// A linked-document category, found or created by name.
	/// </summary>
	public class Category : Api.Request.Objects.Base
	{
		[Parameter("name", Required = true)]
		public string Name { get; set; }
	}
}
