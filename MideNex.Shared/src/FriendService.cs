/*
 * Implements IFriendService against the account API through the _apiHelper inherited from
 * BaseService, and every request requires a token. Search, add and remove first send a tracking
 * event with the member id, then the request. Accept and decline send an event with no data. Each
 * tracking call is awaited first, so a request goes out only after its event call finishes. Both
 * query methods turn a null or empty result into a new empty list.
 */
using MideNex.Shared.Extensions;
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Responses;
using MideNex.Shared.Responses.FriendService;
using MideNex.Shared.Services;
using Fenmenix.Plugin.Barcodes;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace MideNex.Shared
{
    public class FriendService : BaseService, IFriendService
    {
        private const string GatewayCollectionName = "account";

        /// <summary>
        /// memberId is used only for tracking. The token is checked only after the request returns,
        /// so cancelling doesn't stop the call; it makes this method throw
        /// OperationCanceledException instead of returning.
        /// </summary>
        public async Task<List<FriendSearchResult>> SearchForFriendsAsync(int memberId, string searchTerm, CancellationToken token)
        {
            // The search text goes in the friendId slot. Because of its "Search term: " prefix it
            // is never blank, so it is always recorded, even for an empty term.
            await TrackFriendsEvent("search_friends", memberId.ToString(), "Search term: " + searchTerm);
            var response = await _apiHelper.MakeGet<SearchForFriendsResponse>("/api/account/1.0/GetMembersForFriend", new Dictionary<string, string>
            {
                { "SearchTerm", searchTerm }
            }, tokenRequired: true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
            token.ThrowIfCancellationRequested();

			var searchResult = new List<FriendSearchResult>();
            // Null and empty lists both become a fresh empty list, but a null response itself
            // would still throw here.
            if (response.Members != null && response.Members.Count > 0)
                searchResult = response.Members;

            return searchResult;
        }

        public async Task<List<FriendResult>> GetFriendsAsync(int memberId)
        {
            // memberId is not part of this request.
            var response = await _apiHelper.MakeGet<GetFriendsResponse>("/api/account/1.0/GetFriends", tokenRequired: true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

			var friends = new List<FriendResult>();
            if (response.FriendList != null && response.FriendList.Count > 0)
                friends = response.FriendList;

            return friends;
        }

        public async Task AddFriendAsync(int memberId, int friendId)
        {
            await TrackFriendsEvent("add_friend", memberId.ToString(), friendId.ToString());
            await _apiHelper.MakePost<BaseResponse>("/api/account/1.0/AddFriend", null, new Dictionary<string, string>
            {
                { "FriendId", friendId.ToString() }
            }, tokenRequired: true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
        }

        public async Task AcceptFriendRequestAsync(int notificationId)
        {
            // No member id is available here, so the event carries no data dictionary.
            await TrackerHelper.Tracker.TrackEvent("accept_friend_request", string.Empty, null);
				// Accept and decline share this endpoint and differ only in StatusNumber.
				// Convert.ToInt32 gives the enum's underlying value, so Approved is sent as "2"
				// and Rejected as "3".
				await _apiHelper.MakePost<BaseResponse>("/api/account/1.0/UpdateFriendRequest", null, new Dictionary<string, string>
				{
						{ "StatusNumber", System.Convert.ToInt32(FriendRequestStatus.Approved).ToString() },
						{ "NotificationId", notificationId.ToString() }
				}, tokenRequired: true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
		}

        public async Task DeclineFriendRequestAsync(int notificationId)
        {
            await TrackerHelper.Tracker.TrackEvent("decline_friend_request", string.Empty, null);
				await _apiHelper.MakePost<BaseResponse>("/api/account/1.0/UpdateFriendRequest", null, new Dictionary<string, string>
				{
						{ "StatusNumber", System.Convert.ToInt32(FriendRequestStatus.Rejected).ToString() },
						{ "NotificationId", notificationId.ToString() }
				}, tokenRequired: true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
		}

        public async Task RemoveFriendAsync(int memberId, int friendId)
        {
            await TrackFriendsEvent("remove_friend", memberId.ToString(), friendId.ToString());
			// The delete takes an object dictionary, so FriendId is sent as a boxed int, not a
			// string.
			await _apiHelper.MakeDelete<BaseResponse>("/api/account/1.0/RemoveFriend", new Dictionary<string, object>
			{
				{ "FriendId", friendId }
			}, tokenRequired: true).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
		}


		/// <summary>
		/// Always includes memberId, and adds friendId only when it is not null, empty or
		/// whitespace. For example, adding friend 42 sends both keys, with friendId "42".
		/// </summary>
		private async Task TrackFriendsEvent(string trackEvent, string memberId, string friendId)
		{
			var data = new Dictionary<string, string> {
				{ "memberId", memberId }
			};

			if (!string.IsNullOrWhiteSpace(friendId))
                data.Add("friendId", friendId);

			await TrackerHelper.Tracker.TrackEvent(trackEvent, string.Empty, data);
		}

        /// <summary>
        /// These numbers are what UpdateFriendRequest receives, so changing them changes the
        /// request.
        /// </summary>
        private enum FriendRequestStatus
        {
            Pending = 1,
            Approved = 2,
            Rejected = 3
        }
  }
}
