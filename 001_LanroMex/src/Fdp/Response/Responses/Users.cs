/*
 * Reply for users.search and ValidateOAuth, with the User collection as data.
 */
namespace LanroMex.Fdp.Response.Responses
{
	public class Users : Api.Response.Responses.Base<Objects.Users>
	{
	}
}
