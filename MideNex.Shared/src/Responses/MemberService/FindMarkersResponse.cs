/*
 * Response envelope that lists the Member entries it found under Members.
 */
using MideNex.Shared.Models;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.MemberService
{
    public class FindMarkersResponse : BaseResponse
    {
        public List<Member> Members { get; set; }
    }
}
