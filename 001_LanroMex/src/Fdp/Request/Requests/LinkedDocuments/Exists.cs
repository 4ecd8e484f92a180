using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.LinkedDocuments
{
	/// <summary>
	/// Tells whether a document with the external id is stored.
	/// </summary>
	public class Exists : Base<Objects.LinkedDocuments.Exists, Response.Responses.LinkedDocumentExists>
	{
		public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
		public override string FrogMethod { get { return "linkeddocuments.exists"; } }
	}
}
