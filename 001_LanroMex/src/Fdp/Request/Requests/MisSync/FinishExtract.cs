/*
 * Closes an extract session by POSTing an ExtractResult. The reply is read as a single true/false
 * data element.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.MisSync
{
	/// <summary>
	/// Closes an extract session.
	/// </summary>
	public class FinishExtract : Base<Objects.MisSync.ExtractResult, Response.Responses.Boolean>
	{
		public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
		public override string FrogMethod { get { return "missync.finishextract"; } }
	}
}
