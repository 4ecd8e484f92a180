using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.MisSync
{
	/// <summary>
	/// Uploads one extract file into an open session.
	/// </summary>
	public class UploadExtract : Base<Objects.MisSync.ExtractFile, Response.Responses.UploadedFile>
	{
		public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
		public override string FrogMethod { get { return "missync.uploadextract"; } }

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
