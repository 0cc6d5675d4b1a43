/*
 * Base for screens that search active members and hand the chosen one back as a navigation result.
 * A selection, by item or by list index, stores the member and closes the view model. The close
 * then passes that member to the caller through IMvxViewModelResult.
 */
using System.Threading;
using System.Threading.Tasks;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex
{
	/// <summary>
	/// A component of:
	/// - MarkerViewModel
	/// - NewMyGameMarkerViewmodel
	/// </summary>
	public abstract class BaseMarkerViewModel
		: BaseSearchViewModel<Member>
		, IMvxViewModelResult<Member>
	{
		[MvxInject]
		public IMemberService MemberService { get; set; }

		private Member _selectedMarker;
		protected MvxCommand<int> _selectMemberAtIndexCommand;

		/// <summary>
		/// Selects by list position. The can-execute check refuses an index outside Items, so the
		/// action never runs for it.
		/// </summary>
		public MvxCommand<int> SelectMemberAtIndexCommand
        {
			get { return _selectMemberAtIndexCommand; }
		}

		/// <summary>
		/// Required by IMvxViewModelResult; MvvmCross sets it when this view model is opened
		/// expecting a result.
		/// </summary>
		public TaskCompletionSource<object> CloseCompletionSource { get; set; }

		public BaseMarkerViewModel()
        {
			_selectMemberAtIndexCommand = new MvxCommand<int>(
				(index) =>
				{
					ItemSelected(Items[index]);
				},
				(index) =>
				{
					return index >= 0 && index < Items.Count && CanSelectItem(Items[index]);
				});
			HintText = "Zoek op naam of CYNELIX nummer";
		}

		protected override void ItemSelected(Member item)
		{
			// ItemSelected is void, so the async selection is wrapped in MvxNotifyTask and runs
			// without the caller awaiting it.
			MvxNotifyTask.Create(async () =>
			{
				await SelectMarker(item);
			});
		}

		protected async Task SelectMarker(Member marker)
		{
			_selectedMarker = marker;
			await CloseViewModel();
		}

		/// <summary>
		/// The base CloseCommand also runs this override, so closing without a selection returns
		/// the last stored member, or null if none was chosen.
		/// </summary>
		protected override async Task CloseViewModel()
		{
			await NavigationService.Close(this, _selectedMarker);
		}

		protected override async Task Search(string searchTerm, CancellationToken token)
        {
            // Only active members are searched as markers for the current member.
            var members = await MemberService.FindMarkersAsync(Helpers.Settings.MemberId, searchTerm, activeMembersOnly: true, token);
            if (members == null)
            {
                members = new System.Collections.Generic.List<Member>();
            }
            // A new list instance means SetProperty always sees a changed reference and notifies
            // the view.
            Items = new System.Collections.Generic.List<Member>(members);
        }
    }
}
