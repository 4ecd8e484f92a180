/*
 * Reply shared by the category GetByName and Import requests.
 */
namespace LanroMex.Fdp.Response.Responses
{
	public class LinkedDocumentCategory : Api.Response.Responses.Base<Objects.LinkedDocumentCategory>
	{
	}
}
