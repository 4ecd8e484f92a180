namespace LanroMex.Api.Request.Requests
{
	/// <summary>
	/// A request that names the reply type it is answered with, so Server.MakeRequest can infer it.
	/// </summary>
	public interface IBase<TResponse> : IBase where TResponse : Response.Responses.IBase, new()
	{
	}
}
