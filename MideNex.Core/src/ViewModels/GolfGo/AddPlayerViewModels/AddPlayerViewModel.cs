/*
 * Lets the user add a player to the current member's booking, either by picking a search result or
 * by using the typed search text as a name. Each time the view appears, the booking is loaded in
 * the background, and search results leave out players already in it. If the course in the shared
 * booking filter allows non-greenfee players, adding first opens a popup, and the type chosen
 * there finishes the add. Otherwise the player is added as greenfee at once. After the booking is
 * saved through the update use case, the screen closes.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MideNex.Core.Interfaces;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.Interfaces;
using MideNex.Shared.Domain.Entities;
using MideNex.Users.Application.Contracts;
using MideNex.Users.Application.Entities.Requests;
using MvvmCross.Commands;
using MvvmCross.Core;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.GolfGo.AddPlayerViewModels
{
    public class AddPlayerViewModel : BaseSearchViewModel<PlayerViewModel>
    {
        /// <summary>
        /// Set only when GetBooking succeeds; AddPlayerType and Search read it directly, so both
        /// expect the load to have finished first.
        /// </summary>
        private Booking _booking;
        /// <summary>
        /// Holds the pending player between AddPlayer and the popup's type choice, so AddPlayerType
        /// can finish the add once a type is picked.
        /// </summary>
        private Player _playerToAdd;
        /// <summary>
        /// Stays false unless Initialize finds a course on the filter, which sends every add
        /// straight down the greenfee path.
        /// </summary>
        private bool _canAddNonGreenfeePlayerType = false;
        private bool _showPlayerTypePopup;
        
        [MvxInject] public IGetUsersUseCase GetUsersUseCase { get; set; }
        [MvxInject] public IGetBookingUseCase GetBookingUseCase { get; set; }
        [MvxInject] public IUpdateBookingUseCase UpdateBookingUseCase { get; set; }
        [MvxInject] public IUserInteraction UserInteraction { get; set; }
        [MvxInject] public IBookingFilterService BookingFilterService { get; set; }
        
        public IMvxCommand AddPlayerByNameCommand { get; private set; }
        public IMvxCommand<PlayerType> AddPlayerTypeCommand { get; private set; }
        public IMvxCommand DissmissPlayerTypePopupCommand { get; private set; }

        public string AddText => "Voeg toe";
        
        public string PlayerTypePopupTitle => "Kies een spelerstype";
        public string PlayerTypePopupOption1 => PlayerHelpers.GetPlayerTypeText(PlayerType.Greenfee);
        public string PlayerTypePopupOption2 => PlayerHelpers.GetPlayerTypeText(PlayerType.TicketOrMembership);
        public string PlayerTypeCancelText => "Annuleren";
        
        public bool ShowPlayerTypePopup
        {
            get => _showPlayerTypePopup;
            set => SetProperty(ref _showPlayerTypePopup, value, "ShowPlayerTypePopup");
        }
        
        public AddPlayerViewModel()
        {
            // Add-by-name is gated by CanAddPlayer; the SearchText override re-raises its
            // can-execute state.
            AddPlayerByNameCommand = new MvxAsyncCommand(AddPlayerByName, CanAddPlayer);
            AddPlayerTypeCommand = new MvxAsyncCommand<PlayerType>(AddPlayerType);
            DissmissPlayerTypePopupCommand = new MvxCommand(DissmissPlayerTypePopup);

            HintText = "Zoek speler";
        }

        public override async Task Initialize()
        {
            var filter = BookingFilterService.BookingFilter;

            // A missing filter or course counts as not allowing non-greenfee players.
            _canAddNonGreenfeePlayerType = filter?.Course != null ? filter.Course.CanAddNonGreenFeePlayers : false;
            
            await base.Initialize();
        }

        public bool CanAddPlayer()
        {
            // Needs non-blank text of at least two characters: "a" disables the command, "Al"
            // enables it.
            return !string.IsNullOrWhiteSpace(SearchText) && SearchText.Length > 1;
        }

        public override string SearchText
        {
            get => base.SearchText;
            set
            {
                base.SearchText = value;
                // CanAddPlayer depends on SearchText, so without this the add button would not
                // follow typing.
                AddPlayerByNameCommand.RaiseCanExecuteChanged();
            }
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Not awaited, so the view can show before the booking arrives; a failed result leaves
            // the previous _booking in place.
            MvxNotifyTask.Create(GetBooking);            
        }

        private async Task GetBooking()
        {
            var result = await GetBookingUseCase.Do(new GetBookingRequest(SettingsService.MemberId))
                .ConfigureAwait(false);

            if (!result.Success) return;
            _booking = result.Result;
        }

        private async Task AddPlayerByName()
        {
            await AddPlayer(new Player(SearchText))
                .ConfigureAwait(false);
        }

        private async Task AddPlayer(Player player)
        {
            // Kept here because with the popup the add finishes later, in AddPlayerTypeCommand.
            _playerToAdd = player;
            
            if (_canAddNonGreenfeePlayerType)
            {
                ShowPlayerTypePopup = true;
            }
            else
            {
                await AddPlayerType(PlayerType.Greenfee)
                    .ConfigureAwait(false);
            }
        }

        private async Task AddPlayerType(PlayerType playerType)
        {
            // The null check only guards setting the type; the same field is still passed to the
            // booking below.
            _playerToAdd?.AddPlayerType(playerType);
            
            try
            {
                // Any exception from the booking is reported as an already-added player and ends
                // the add, leaving the popup open and nothing saved.
                _booking.AddPlayer(_playerToAdd);
            }
            catch
            {
                UserInteraction.Alert("Speler al toegevoegd", null, "", "OK");
                return;
            }
            
            ShowPlayerTypePopup = false;

            await UpdateBookingUseCase.Do(new UpdateBookingRequest(_booking))
                .ConfigureAwait(false);

            // The update result is not checked, so the screen closes either way.
            await NavigationService.Close(this);
        }

        private void DissmissPlayerTypePopup()
        {
            ShowPlayerTypePopup = false;
        }

        protected override async Task Search(string searchTerm, CancellationToken token)
        {
            var response = await GetUsersUseCase.Do(new GetUsersRequest(SettingsService.MemberId, searchTerm))
                .ConfigureAwait(false);

            if (response.Success && response.Result != null)
            {
                // Drops users already in the booking, using Contains on AddedPlayers, and wraps
                // each remaining one in a PlayerViewModel. A failed response keeps the previous
                // Items.
                Items = response.Result
                    .Where(c => !_booking.AddedPlayers.Contains(c))
                    .Select(c => MvxIoCProvider.Instance.IoCConstruct<PlayerViewModel>().Prepare(c)).ToList();
            }
        }

        protected override void ItemSelected(PlayerViewModel item)
        {
            // Runs the same add flow as typing a name, so the type popup can appear here too.
            MvxNotifyTask.Create(async () => await AddPlayer(item.Player));
        }
    }
}
