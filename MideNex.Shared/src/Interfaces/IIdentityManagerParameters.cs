/*
 * Connection settings made of an API base URI, an application id and an API key.
 */
using System;

namespace MideNex.Shared.Interfaces
{
    public interface IIdentityManagerParameters
    {
		string ApiBaseUri { get; set; }
		string ApplicationId { get; set; }
		string ApiKey { get; set; }
	}
}
