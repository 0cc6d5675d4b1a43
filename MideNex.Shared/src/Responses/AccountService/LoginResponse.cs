/*
 * Login result with a Guid member id and a session token.
 */
using System;

namespace MideNex.Shared.Responses.AccountService
{
    public class LoginResponse : BaseResponse
    {
        public Guid MemberId { get; set; }

        public string SessionToken { get; set; }
    }
}
