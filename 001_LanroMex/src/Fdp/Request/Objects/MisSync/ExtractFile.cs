using System;
using LanroMex.Api.Request.Attributes;

namespace LanroMex.Fdp.Request.Objects.MisSync
{
	/// <summary>
	/// One file of an extract; File is uploaded as the multipart "file" part.
	/// </summary>
	public class ExtractFile : Api.Request.Objects.Base
	{
		public ExtractFile()
		{
			File = new File();
		}

		[Parameter("school_guid")]
		public Guid SchoolGuid { get; set; }

		[Parameter("extract_uuid", Required = true)]
		public string ExtractUuid { get; set; }

		[Parameter("throw_no")]
		public int ThrowNo { get; set; }

		public File File { get; set; }
	}
}
