/*
 * Reply for the Exists request, read as Objects.LinkedDocumentExists.
 */
namespace LanroMex.Fdp.Response.Responses
{
	public class LinkedDocumentExists : Api.Response.Responses.Base<Objects.LinkedDocumentExists>
	{
	}
}
