using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.LinkedDocuments.Categories
{
	/// <summary>
	/// Looks up a document category by name; an unknown name gives a non-zero status.
	/// </summary>
	public class GetByName : Base<Objects.LinkedDocuments.Category, Response.Responses.LinkedDocumentCategory>
	{
		public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
		public override string FrogMethod { get { return "linkeddocuments.categories.getbyname"; } }
	}
}
