/*
 * Response envelope that carries a member card image as one Base64 string.
 */
namespace MideNex.Shared.Responses.MemberCardService
{
    public class GetMemberCardImageResponse : BaseResponse
    {
        public string CardBase64 { get; set; }
    }
}
