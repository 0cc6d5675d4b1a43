/*
 * Response envelope that carries a single Member model under Member.
 */
using MideNex.Shared.Models;

namespace MideNex.Shared.Responses.MemberService
{
    public class GetMemberResponse : BaseResponse
    {
        public Member Member { get; set; }
    }
}
