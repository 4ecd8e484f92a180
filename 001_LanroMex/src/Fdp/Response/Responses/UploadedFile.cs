/*
 * Reply for UploadExtract, carrying the stored file's name and size.
 */
namespace LanroMex.Fdp.Response.Responses
{
	public class UploadedFile : Api.Response.Responses.Base<Objects.UploadedFile>
	{
	}
}
