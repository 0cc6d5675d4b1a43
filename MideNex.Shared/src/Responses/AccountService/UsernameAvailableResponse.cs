/*
 * Response reporting whether a requested username is available.
 */
namespace MideNex.Shared.Responses.AccountService
{
    public class UsernameAvailableResponse : BaseResponse
    {
        public bool IsAvailable { get; set; }
    }
}
