/*
 * Reply for ParentalEngagement.Validate, read as Objects.ParentalEngagement.
 */
namespace LanroMex.Fdp.Response.Responses
{
	public class ParentalEngagement : Api.Response.Responses.Base<Objects.ParentalEngagement>
	{
	}
}
