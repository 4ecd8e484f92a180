/*
 * Server throws this when a response can't be fetched or parsed as XML.
 */
using System;

namespace LanroMex.Api.Response.Exceptions
{
	public class ResponseException : Exception
	{
		public ResponseException(string message) : base(message)
		{
		}
	}
}
