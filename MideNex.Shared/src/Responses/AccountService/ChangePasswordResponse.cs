/*
 * Password-change result carrying a session token.
 */
namespace MideNex.Shared.Responses.AccountService
{
    public class ChangePasswordResponse : BaseResponse
    {
        public string SessionToken { get; set; }
    }
}
