using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.ParentalEngagement
{
	/// <summary>
	/// Asks whether parental engagement is enabled for the school.
	/// </summary>
	public class Validate : Base<Objects.School, Response.Responses.ParentalEngagement>
	{
		public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
		public override string FrogMethod { get { return "parentalengagement.validate"; } }
	}
}
