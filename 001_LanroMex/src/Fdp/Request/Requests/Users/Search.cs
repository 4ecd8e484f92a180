using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.Users
{
	/// <summary>
	/// Finds the users with the given external id.
	/// </summary>
	public class Search : Base<Objects.Users.Search, Response.Responses.Users>
	{
		public override HttpMethod HttpMethod { get { return HttpMethod.GET; } }
		public override string FrogMethod { get { return "users.search"; } }
	}
}
