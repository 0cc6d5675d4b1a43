/*
 * Friend search, listing, adding and removal work by member id, while friend requests are accepted
 * or declined by notification id.
 */
using System.Collections.Generic;
using MideNex.Shared.Models;
using System.Threading.Tasks;
using System.Threading;

namespace MideNex.Shared.Interfaces.Services
{
    public interface IFriendService
    {
        /// <summary>
        /// The search takes a CancellationToken so that it can be cancelled.
        /// </summary>
        Task<List<FriendSearchResult>> SearchForFriendsAsync(int memberId, string searchTerm, CancellationToken token);
        Task<List<FriendResult>> GetFriendsAsync(int memberId);
        Task AddFriendAsync(int memberId, int targetFriendId);
        Task AcceptFriendRequestAsync(int notificationId);
        Task DeclineFriendRequestAsync(int notificationId);
        Task RemoveFriendAsync(int memberId, int targetFriendId);
    }
}
