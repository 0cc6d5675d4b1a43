/*
 * Plain settings holder for IIdentityManagerParameters: API base URI, API key and application id.
 */
using System;
using MideNex.Shared.Interfaces;

namespace MideNex.Shared.Models.Parse
{
    public class IdentityManagerParameters : IIdentityManagerParameters
    {
        public string ApiBaseUri { get; set; }

        public string ApiKey { get; set; }

        public string ApplicationId { get; set; }
    }
}
