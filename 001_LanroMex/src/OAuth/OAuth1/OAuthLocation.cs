/*
 * Location choices passed to Provider: Server uses Header for POST and Get for GET.
 */
namespace LanroMex.OAuth.OAuth1
{
	public enum OAuthLocation { Header, Get, Post }
}
