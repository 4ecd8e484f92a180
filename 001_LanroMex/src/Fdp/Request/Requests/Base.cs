namespace LanroMex.Fdp.Request.Requests
{
	/// <summary>
	/// An FDP request that names its reply type, so Server.MakeRequest(request) returns TResponse.
	/// </summary>
	public abstract class Base<TData, TResponse> : Api.Request.Requests.Base<TData>, Api.Request.Requests.IBase<TResponse>
		where TData : Api.Request.Objects.Base, new()
		where TResponse : Api.Response.Responses.IBase, new()
	{
	}
}
