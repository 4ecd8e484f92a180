using LanroMex.Api.Request.Attributes;

namespace LanroMex.Fdp.Request.Objects.LinkedDocuments
{
	/// <summary>
	/// The external id of the document to look for.
	/// </summary>
	public class Exists : Api.Request.Objects.Base
	{
		[Parameter("external_id", Required = true)]
		public string ExternalId { get; set; }
	}
}
