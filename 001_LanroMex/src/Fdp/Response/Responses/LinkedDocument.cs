/*
 * Reply shared by the LinkedDocuments Import and Update requests.
 */
namespace LanroMex.Fdp.Response.Responses
{
	public class LinkedDocument : Api.Response.Responses.Base<Objects.LinkedDocument>
	{
	}
}
