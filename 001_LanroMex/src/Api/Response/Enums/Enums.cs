/*
 * Value sets for parsed response fields; both status-like enums start with None.
 */
namespace LanroMex.Api.Response.Enums
{
	public enum FriendStatus { None, Confirmed, Requested, Pending }
	public enum GroupLinkType { None, Generic }
	public enum Permission { Edit, Write, Delete }
}
