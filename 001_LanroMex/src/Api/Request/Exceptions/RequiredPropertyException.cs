/*
 * Raised when a property marked Required ends up without a value.
 */
using System;

namespace LanroMex.Api.Request.Exceptions
{
	public class RequiredPropertyException : Exception
	{
		public RequiredPropertyException()
		{
		}

		public RequiredPropertyException(string message) : base(message)
		{
		}
	}
}
