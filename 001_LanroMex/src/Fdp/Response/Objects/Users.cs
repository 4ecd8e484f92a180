namespace LanroMex.Fdp.Response.Objects
{
	/// <summary>
	/// The users of a reply, one per data element.
	/// </summary>
	public class Users : Api.Response.Objects.Collection<User>
	{
	}
}
