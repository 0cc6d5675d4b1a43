/*
 * Activation result carrying the member id and the profile email.
 */
namespace MideNex.Shared.Responses.AccountService
{
    public class ActivateUsernameResponse : BaseResponse
    {
        public int MemberId { get; set; }

        public string ProfileEmail { get; set; }
    }
}
