/*
 * Register-check result reporting the newsletter subscription flag.
 */
namespace MideNex.Shared.Responses.AccountService
{
    public class GetRegisterCheckResponse : BaseResponse
    {
        public bool IsSubscribedToNewsLetter { get; set; }
    }
}
