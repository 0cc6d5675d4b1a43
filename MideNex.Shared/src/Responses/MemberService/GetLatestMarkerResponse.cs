/*
 * Response envelope that lists FriendResult entries under LatestMarkers, reusing the friend result
 * type.
 */
using MideNex.Shared.Models;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.MemberService
{
    public class GetLatestMarkerResponse : BaseResponse
    {
        public List<FriendResult> LatestMarkers { get; set; }
    }
}
