/*
 * Implements IFriendService with fixed sample data and makes no network calls. Both query methods
 * ignore all their arguments, including the search term and cancellation token, so every call
 * returns the same entries. The add, accept, decline and remove methods finish without doing
 * anything, so later queries never reflect them.
 */
using MideNex.Shared.Interfaces.Services;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MideNex.Shared
{
    public class FakeFriendService : IFriendService
    {
        /// <summary>
        /// Each call builds a new list of four results covering the Friends, FriendRequestPending
        /// and NotFriends statuses. One entry has an empty PhotoUrl.
        /// </summary>
        public async Task<List<FriendSearchResult>> SearchForFriendsAsync(int memberId, string searchTerm, CancellationToken token)
        {
            return new List<FriendSearchResult>
			{
				new FriendSearchResult{ Id = 1, FullName = "Piet Bakker", PhotoUrl = "", City = "Gorinchem", Status = FriendStatus.Friends},
				new FriendSearchResult{ Id = 2, FullName = "Kees Visser", PhotoUrl = "http://holebi.info/phpnews/images2/bieberzingthomolied.jpg", City = "Eindhoven", Status = FriendStatus.FriendRequestPending},
				new FriendSearchResult{ Id = 3, FullName = "Henk Smit", PhotoUrl = "https://s-media-cache-ak0.pinimg.com/736x/f2/58/44/f25844b76349aa372b2c21a8587f1850.jpg", City = "Wamel", Status = FriendStatus.NotFriends},
				new FriendSearchResult{ Id = 4, FullName = "Joost Mulder", PhotoUrl = "http://www.nbc.com/the-tonight-show/content/sites/nbcutsjf/files/styles/bit_stacked_resized/public/images/2015/09/29/shaquille-oneal.jpg?itok=GYK_tRZJ", City = "Breda", Status = FriendStatus.Friends}
			};
        }

        /// <summary>
        /// Returns two friends, each with a CYNELIXNumber. HomeCourse is never set and stays 0, and
        /// one entry has an empty PhotoUrl.
        /// </summary>
        public async Task<List<FriendResult>> GetFriendsAsync(int memberId)
        {
            return new List<FriendResult>
            {
				new FriendResult{ Id = 1, FullName = "Piet Bakker", PhotoUrl = "", CYNELIXNumber = 923582, City = "Gorinchem"},
				new FriendResult{ Id = 2, FullName = "Joost Mulder", PhotoUrl = "http://www.nbc.com/the-tonight-show/content/sites/nbcutsjf/files/styles/bit_stacked_resized/public/images/2015/09/29/shaquille-oneal.jpg?itok=GYK_tRZJ", CYNELIXNumber = 1118747, City = "Breda"}
            };
        }

        /// <summary>
        /// Completes with no effect, like the accept, decline and remove methods below.
        /// </summary>
        public async Task AddFriendAsync(int memberId, int friendId)
        { }

        public async Task AcceptFriendRequestAsync(int notificationId)
        { }

        public async Task DeclineFriendRequestAsync(int notificationId)
        { }

        public async Task RemoveFriendAsync(int memberId, int friendId)
        { }
    }
}
