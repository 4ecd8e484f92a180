/*
 * A non-generic contract for requests: the HTTP verb, the API method name, building parameters and
 * reloading from a dictionary.
 */
using System.Collections.Generic;
using LanroMex.Api.Request.Attributes;
using LanroMex.Api.Request.Exceptions;
using LanroMex.Api.Request.Objects;
using LanroMex.OAuth;

namespace LanroMex.Api.Request.Requests
{
	public interface IBase
	{
		HttpMethod HttpMethod { get; }
		string FrogMethod { get; }

		Parameters GenerateParameters();
		void LoadDictionary(Dictionary<string, string> parameters);
	}
}
