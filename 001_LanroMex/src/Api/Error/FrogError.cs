/*
 * An abstract exception base with four subclasses that differ only in type; each passes its
 * message straight to Exception, so a caller can catch the base to handle them all.
 */
using System;

namespace LanroMex.Api.Error
{
	public abstract class FrogError : Exception
	{
		protected FrogError(string message) : base(message)
		{
		}
	}

	public class FrogError1000 : FrogError
	{
		public FrogError1000(string message) : base(message)
		{
		}
	}

	public class FrogError2000 : FrogError
	{
		public FrogError2000(string message) : base(message)
		{
		}
	}

	public class FrogError3000 : FrogError
	{
		public FrogError3000(string message) : base(message)
		{
		}
	}

	public class FrogError4000 : FrogError
	{
		public FrogError4000(string message) : base(message)
		{
		}
	}
}
