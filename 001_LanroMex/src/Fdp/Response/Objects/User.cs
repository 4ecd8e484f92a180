/*
 * One entry of a users.search reply, read from the uuid, external_id and name nodes.
 */
using LanroMex.Api.Response.Attributes;

namespace LanroMex.Fdp.Response.Objects
{
	/// <summary>
	/// A platform user.
	/// </summary>
	public class User : Api.Response.Objects.Base
	{
		[Node("uuid")]
		public string Uuid { get; set; }

		[Node("external_id")]
		public string ExternalId { get; set; }

		[Node("name")]
		public string Name { get; set; }
	}
}
