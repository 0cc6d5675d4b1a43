/*
 * Response carrying a single token string.
 */
namespace MideNex.Shared.Responses.AccountService
{
    public class LoginPassthroughTokenResponse : BaseResponse
    {
        public string Token { get; set; }
    }
}
