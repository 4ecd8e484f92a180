/*
 * Option sets for request objects; when held in a List property, GenerateParameters sends them
 * lower-cased and comma-joined.
 */
namespace LanroMex.Api.Request.Enums
{
	public enum FileDetails
	{
		Permissions
	}

	public enum FriendStatus
	{
		Confirmed,
		Requested,
		Pending
	}

	public enum FriendSuggestionType
	{
		Group,
		Friend
	}

	public enum SearchType
	{
		Regular,
		Strict,
		Loose
	}

	public enum UserDetails
	{
		Dob,
		Image,
		Status,
		Groups,
		Upn
	}
}
