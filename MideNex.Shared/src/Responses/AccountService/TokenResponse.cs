/*
 * Token-check result carrying only a member id.
 */
namespace MideNex.Shared.Responses.AccountService
{
    public class TokenResponse : BaseResponse
    {
        public int MemberId { get; set; }
    }
}
