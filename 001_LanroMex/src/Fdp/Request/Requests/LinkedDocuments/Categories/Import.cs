/*
 * Creates a category with a POST, using the same data and reply types as GetByName, which only
 * looks one up with a GET.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.LinkedDocuments.Categories
{
	/// <summary>
	/// Creates a document category.
	/// </summary>
	public class Import : Base<Objects.LinkedDocuments.Category, Response.Responses.LinkedDocumentCategory>
	{
		public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
		public override string FrogMethod { get { return "linkeddocuments.categories.import"; } }
	}
}
