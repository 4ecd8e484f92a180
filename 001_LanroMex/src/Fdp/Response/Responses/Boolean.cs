/*
 * Reply for FinishExtract and PutRemoteException, with Objects.Boolean as its data.
 */
namespace LanroMex.Fdp.Response.Responses
{
	public class Boolean : Api.Response.Responses.Base<Objects.Boolean>
	{
	}
}
