/*
 * Fields sent by the LinkedDocuments Import and Update requests, each named by its Parameter
 * attribute. File has no attribute because those requests add it separately as the multipart
 * "file" part.
 */
using System;
using LanroMex.Api.Request.Attributes;

namespace LanroMex.Fdp.Request.Objects.LinkedDocuments
{
	/// <summary>
	/// A document linked to a user; File is uploaded as the multipart "file" part.
	/// </summary>
	public class LinkedDocument : Api.Request.Objects.Base
	{
		public LinkedDocument()
		{
			// Starts non-null because Import and Update read Data.File.Path and Data.File.Mime
			// directly.
			File = new File();
		}

		[Parameter("external_id", Required = true)]
		public string ExternalId { get; set; }

		[Parameter("name", Required = true)]
		public string Name { get; set; }

		[Parameter("description")]
		public string Description { get; set; }

		[Parameter("user_uuid", Required = true)]
		public string UserUuid { get; set; }

		[Parameter("category_uuid", Required = true)]
		public string CategoryUuid { get; set; }

		[Parameter("date_created_external")]
		public DateTime DateCreatedExternal { get; set; }

		[Parameter("date_updated_external")]
		public DateTime DateUpdatedExternal { get; set; }

		public File File { get; set; }
	}
}
