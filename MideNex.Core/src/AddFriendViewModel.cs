/*
 * Search screen for new friends: the base class calls Search with the typed term, and each result
 * from IFriendService becomes an AddFriendListItem whose own command sends the invite.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MideNex.Shared;
using MideNex.Shared.Interfaces.Services;
using MvvmCross;
using MvvmCross.IoC;

namespace MideNex
{
    public class AddFriendViewModel : BaseSearchViewModel<AddFriendListItem>
    {
        [MvxInject]
        public IFriendService FriendService { get; set; }

        public AddFriendViewModel()
        {
            // Read by the base DoTrackView to report this screen to the tracker.
            TrackId = Shared.TrackView.VriendenToevoegenZoeken;
            SearchText = string.Empty;
            HintText = "Zoek op naam of CYNELIX nummer";
        }

        protected override async Task Search(string searchTerm, CancellationToken token)
        {
            var newFriends = await FriendService.SearchForFriendsAsync(Helpers.Settings.MemberId, searchTerm, token);
            var newFriendListItems = new List<AddFriendListItem>();
            if (newFriends != null)
            {
                foreach (FriendSearchResult friend in newFriends)
                {
                    // Built through the container so that the item's IFriendService constructor
                    // argument is injected.
                    var addFriendListItem = Mvx.IoCProvider.IoCConstruct<AddFriendListItem>();
                    addFriendListItem.FullName = friend.FullName;
                    addFriendListItem.City = friend.City;
                    addFriendListItem.PhotoUrl = friend.PhotoUrl;
                    addFriendListItem.Id = friend.Id;
                    // Status is assigned last, and its setter sets the button and label flags from
                    // it.
                    addFriendListItem.Status = friend.Status;
                    newFriendListItems.Add(addFriendListItem);
                }
            }
            // A null result ends as an empty list; replacing Items as a whole lets its setter
            // update ShowContent.
            Items = new List<AddFriendListItem>(newFriendListItems);
        }

        protected override void ItemSelected(AddFriendListItem item)
        {
            
        }
    }
}
