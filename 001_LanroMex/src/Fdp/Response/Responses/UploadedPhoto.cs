/*
 * Reply for UploadPhoto, carrying the photo's external id and size.
 */
namespace LanroMex.Fdp.Response.Responses
{
	public class UploadedPhoto : Api.Response.Responses.Base<Objects.UploadedPhoto>
	{
	}
}
