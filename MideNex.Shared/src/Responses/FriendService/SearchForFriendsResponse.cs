/*
 * Internal response envelope with FriendSearchResult entries under Members; it cannot be used
 * outside this assembly.
 */
using MideNex.Shared.Models;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.FriendService
{
    internal class SearchForFriendsResponse : BaseResponse
    {
        public List<FriendSearchResult> Members { get; set; }
    }
}
