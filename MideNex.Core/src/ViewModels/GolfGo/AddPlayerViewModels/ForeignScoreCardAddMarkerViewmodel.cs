/*
 * Search screen for choosing a marker, returning the chosen Member to the caller as the close
 * result. Results come from the member service for the current member id. Selecting a result, or
 * adding the typed text as a new Member that has only FullName set, closes the view with that
 * member.
 */
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MvvmCross.Commands;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MideNex.Helpers;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.GolfGo.AddPlayerViewModels
{
    public class ForeignScoreCardAddMarkerViewmodel : BaseSearchViewModel<Member>, IMvxViewModelResult<Member>
    {
        [MvxInject] public IMemberService MemberService { get; set; }

        public IMvxCommand AddMarkerByNameCommand { get; private set; }

        public string AddText => "Voeg toe";

        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        public ForeignScoreCardAddMarkerViewmodel()
        {
            AddMarkerByNameCommand = new MvxAsyncCommand(AddMarkerByName);

            HintText = "Zoek speler";
        }

        private async Task AddMarkerByName()
        {
            await AddMarker(new Member
            {
                FullName = SearchText
            })
            .ConfigureAwait(false);
        }

        private async Task AddMarker(Member marker)
        {
            // Passing the marker to Close delivers it as the IMvxViewModelResult<Member> result.
            await NavigationService.Close(this, marker);
        }

        protected override async Task Search(string searchTerm, CancellationToken token)
        {
            List<Member> response = await MemberService
                .FindMarkersAsync(MideNex.Helpers.Settings.MemberId, searchTerm, true, token)
                .ConfigureAwait(false);

            // A null response clears the list instead of leaving earlier results shown.
            if (response == null)
            {
                Items = new List<Member>();
                return;
            }

            Items = response;
        }

        protected override void ItemSelected(Member item)
        {
            // Not awaited; closing happens in the background task.
            MvxNotifyTask.Create(AddMarker(item));
        }
    }
}
