/*
 * Registration result carrying the new Profile and a session token.
 */
using MideNex.Shared.Models;

namespace MideNex.Shared.Responses.AccountService
{
    public class RegistrationResponse : BaseResponse
    {
        public Profile Profile { get; set; }
        public string SessionToken { get; set; }
    }
}
