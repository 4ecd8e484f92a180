using LanroMex.Api.Response.Attributes;

namespace LanroMex.Fdp.Response.Objects
{
	/// <summary>
	/// Whether parental engagement is enabled: 1 yes, 0 no.
	/// </summary>
	public class ParentalEngagement : Api.Response.Objects.Base
	{
		[Node("enabled")]
		public int Enabled { get; set; }
	}
}
