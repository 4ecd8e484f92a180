/*
 * Data for UploadPhoto. Image travels as an ordinary text field, and the UploadedPhoto reply
 * echoes external_id with a size.
 */
using System;
using LanroMex.Api.Request.Attributes;

namespace LanroMex.Fdp.Request.Objects.MisSync
{
	/// <summary>
	/// A user photo, base64-encoded.
	/// </summary>
	public class Photo : Api.Request.Objects.Base
	{
		[Parameter("school_guid")]
		public Guid SchoolGuid { get; set; }

		[Parameter("external_id", Required = true)]
		public string ExternalId { get; set; }

		[Parameter("image", Required = true)]
		public string Image { get; set; }
	}
}
