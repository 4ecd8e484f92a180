using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.LinkedDocuments
{
	/// <summary>
	/// Stores a new document with its file.
	/// </summary>
	public class Import : Base<Objects.LinkedDocuments.LinkedDocument, Response.Responses.LinkedDocument>
	{
		public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
		public override string FrogMethod { get { return "linkeddocuments.import"; } }

		/// <summary>
		/// Adds Data.File as the multipart "file" part.
		/// </summary>
		public override Parameters GenerateParameters()
		{
			var parameters = base.GenerateParameters();
			parameters.AddParameter(new Parameter("file", Data.File.Path, Data.File.Mime));
			return parameters;
		}
	}
}
