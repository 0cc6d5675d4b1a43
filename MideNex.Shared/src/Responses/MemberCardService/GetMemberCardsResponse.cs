/*
 * Response envelope with MemberCard entries in Cards and CardTemplate entries in Templates, as two
 * separate sequences.
 */
using MideNex.Shared.Models.MemberCard;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.MemberCardService
{
    public class GetMemberCardsResponse : BaseResponse
    {
        public IEnumerable<MemberCard> Cards { get; set; }

        public IEnumerable<CardTemplate> Templates { get; set; }
    }
}
