/*
 * POSTs a Photo as plain form fields. It adds no file part, so Provider signs the whole body.
 */
using LanroMex.OAuth;

namespace LanroMex.Fdp.Request.Requests.MisSync
{
	/// <summary>
	/// Uploads a user photo.
	/// </summary>
	public class UploadPhoto : Base<Objects.MisSync.Photo, Response.Responses.UploadedPhoto>
	{
		public override HttpMethod HttpMethod { get { return HttpMethod.POST; } }
		public override string FrogMethod { get { return "missync.uploadphoto"; } }
	}
}
