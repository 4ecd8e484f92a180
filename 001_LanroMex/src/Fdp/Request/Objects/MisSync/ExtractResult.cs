/*
 * Data for FinishExtract, which names the session by ExtractUuid and reports whether the run
 * succeeded, with an optional message.
 */
using System;
using LanroMex.Api.Request.Attributes;

namespace LanroMex.Fdp.Request.Objects.MisSync
{
	/// <summary>
	/// How an extract session ended.
	/// </summary>
	public class ExtractResult : Api.Request.Objects.Base
	{
		[Parameter("school_guid")]
		public Guid SchoolGuid { get; set; }

		[Parameter("extract_uuid", Required = true)]
		public string ExtractUuid { get; set; }

		[Parameter("success")]
		public bool Success { get; set; }

		[Parameter("message")]
		public string Message { get; set; }
	}
}
