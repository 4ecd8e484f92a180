using System;
using LanroMex.Api.Request.Attributes;

namespace LanroMex.Fdp.Request.Objects.MisSync
{
	/// <summary>
	/// An exception raised while extracting for a school.
	/// </summary>
	public class RemoteException : Api.Request.Objects.Base
	{
		[Parameter("school_guid")]
		public Guid SchoolGuid { get; set; }

		[Parameter("extract_type", Required = true)]
		public string ExtractType { get; set; }

		[Parameter("exception")]
		public Exception Exception { get; set; }
	}
}
