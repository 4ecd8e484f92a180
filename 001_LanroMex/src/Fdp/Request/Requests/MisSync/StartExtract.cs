using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.MisSync
{
	/// <summary>
	/// Opens an extract session for the school.
	/// </summary>
	public class StartExtract : Base<Objects.School, Response.Responses.Extract>
	{
		public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
		public override string FrogMethod { get { return "missync.startextract"; } }
	}
}
