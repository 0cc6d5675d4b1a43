/*
 * Registration result with numeric and Guid ids plus a session token.
 */
using System;

using Newtonsoft.Json;

namespace MideNex.Shared.Responses.AccountService
{
    public class RegisterMemberResponse : BaseResponse
    {
        public int MemberId { get; set; }

        public Guid MemberGuid { get; set; }

        /// <summary>
        /// Maps a hyphenated key that cannot be a C# identifier.
        /// </summary>
        [JsonProperty("X-Parse-Session-Token")]
        public string XParseSessionToken { get; set; }
    }
}
