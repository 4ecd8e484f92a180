/*
 * Tags a property with the name it is sent under and whether it must have a value; both request
 * base classes read this attribute through reflection.
 */
using System;

namespace LanroMex.Api.Request.Attributes
{
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class ParameterAttribute : Attribute
	{
		#region Construction

		public ParameterAttribute(string name)
		{
			this.name = name;
		}

		#endregion

		#region Private Variables

		private readonly string name;
		/// <summary>
		/// Defaults to false, so a property stays optional unless the attribute sets Required =
		/// true.
		/// </summary>
		private bool required;

		#endregion

		#region Properties

		public string Name
		{
			get { return name; }
		}

		public bool Required
		{
			get { return required; }
			set { required = value; }
		}

		#endregion
	}
}
