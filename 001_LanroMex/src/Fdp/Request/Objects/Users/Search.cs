using LanroMex.Api.Request.Attributes;

namespace LanroMex.Fdp.Request.Objects.Users
{
	/// <summary>
	/// Users.Search filter: the external (management-system) id.
	/// </summary>
	public class Search : Api.Request.Objects.Base
	{
		[Parameter("external_id")]
		public string ExternalId { get; set; }
	}
}
