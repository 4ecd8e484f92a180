/*
 * Names the XML child element a response property is read from; without a name, the whole node's
 * inner text is used.
 */
using System;

namespace LanroMex.Api.Response.Attributes
{
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class NodeAttribute : Attribute
	{
		#region Variable Declarations

		private readonly string name;

		#endregion

		#region Construction

		public NodeAttribute()
		{
		}

		public NodeAttribute(string name)
		{
			this.name = name;
		}

		#endregion

		#region Properties

		public string Name { get { return name; } }

		#endregion
	}
}
