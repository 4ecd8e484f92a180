using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.MisSync
{
	/// <summary>
	/// Reports an extract exception to the platform.
	/// </summary>
	public class PutRemoteException : Base<Objects.MisSync.RemoteException, Response.Responses.Boolean>
	{
		public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
		public override string FrogMethod { get { return "missync.putremoteexception"; } }
	}
}
