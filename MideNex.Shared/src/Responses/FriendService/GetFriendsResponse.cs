/*
 * Response envelope that adds a list of FriendResult entries under FriendList.
 */
using MideNex.Shared.Models;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.FriendService
{
    public class GetFriendsResponse : BaseResponse
    {
        public List<FriendResult> FriendList { get; set; }
    }
}
