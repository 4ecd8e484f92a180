using System;
using LanroMex.Api.Request.Attributes;

namespace LanroMex.Fdp.Request.Objects
{
	/// <summary>
	/// Identifies a school by its guid.
	/// </summary>
	public class School : Api.Request.Objects.Base
	{
		[Parameter("school_guid")]
		public Guid SchoolGuid { get; set; }
	}
}
