/*
 * Reply for StartExtract; its data holds the open session's uuid.
 */
namespace LanroMex.Fdp.Response.Responses
{
	public class Extract : Api.Response.Responses.Base<Objects.Extract>
	{
	}
}
