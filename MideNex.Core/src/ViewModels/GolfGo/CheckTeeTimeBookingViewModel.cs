/*
 * Backs the screen where a tee-time booking is completed before it is placed. It exposes the
 * booker's phone number, consent and player type, the list of extra players, and the command that
 * submits the booking. Most edits change the shared Booking, save it through UpdateBookingUseCase,
 * and raise property and can-execute notifications so bindings refresh. BookingUpdated rebuilds
 * the add, remove and book commands and reapplies the player-type rules, so it must run before
 * those commands are used. Submitting validates locally first, then calls the booking use case.
 * Failures are shown as alerts; on success a purchase event is recorded and the summary screen
 * opens.
 */
using FluentValidation.Results;
using LinqBuilder;
using MideNex.Entities.Ecommerce.EcommerceObjects;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Entitites.Booking;
using MideNex.Helpers;
using MideNex.Shared;
using MideNex.Shared.Domain;
using MideNex.Shared.Domain.Entities;
using MideNex.Shared.Enums.Tracker;
using MideNex.Shared.Interfaces;
using MideNex.ViewModels.GolfGo.AddPlayerViewModels;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using MvvmCross.WeakSubscription;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace MideNex.ViewModels.GolfGo
{
    public class CheckTeeTimeBookingViewModel : BaseBookingSummaryViewModel
    {
        /// <summary>
        /// _bookingAttempt and _phoneNumberCorrect together decide the phone underline colour: it
        /// is red only after a submission failed on the phone rule and while the number is still
        /// invalid.
        /// </summary>
        private bool _bookingAttempt = false;
        private bool _phoneNumberCorrect = false;
        /// <summary>
        /// Task wrapper for the running booking submission; IsLoading reads its state and it stays
        /// null until the first submission.
        /// </summary>
        private MvxNotifyTask _loader;

        private IMvxCommand _addPlayerCommand;
        private IMvxCommand _removePlayerCommand;
        private IMvxCommand _bookTeeTimeCommand;
        /// <summary>
        /// Extra player whose type the popup is editing; null means the popup targets the booker.
        /// </summary>
        private Player _editableExtraPlayer;
        private bool _showPlayerTypePopup;

        [MvxInject]
        public IBookTeeTimeUseCase BookTeeTimeUseCase { get; set; }
        public string AdditionalPlayerText => "Extra speler";
        public string AddPlayerButtonText => "Voeg toe";
        public string BookTeeTimeButtonText => "Reservering plaatsen";
        /// <summary>
        /// HTML with two anchors whose targets come from EnvironmentVariables; the view has to
        /// render it as markup for the links to work.
        /// </summary>
        public string ConsentText => "Door deze reservering te plaatsen ga ik akkoord met de <a href=\"" + EnvironmentVariables.GolfGoLinkToPrivacy + "\">privacyverklaring</a> en <a href=\"" + EnvironmentVariables.GolfGoLinkToTerms + "\">algemene voorwaarden</a> van GOLFGO.";
        public string PhoneNumberPlaceholder => "Telefoonnummer";
        public string PhoneNumberMandatoryText => "*Telefoonnummer van boeker is verplicht";

        public string PhoneNumberUnderlineColorName => _bookingAttempt && !_phoneNumberCorrect ? "PrimaryRed" : "GreyDark";

        /// <summary>
        /// Runs the full BookingValidator and looks only for error code 6, which this class uses
        /// for the phone-number rule. A valid number also clears _bookingAttempt, so the red
        /// underline goes away and returns only after another failed submission.
        /// </summary>
        private void ShowPhoneErrorValidation()
        {
            var validator = new BookingValidator().Validate(Booking);
            if (validator.Errors.Any(cw => cw.ErrorCode.Equals("6")))
            {
                _phoneNumberCorrect = false;
            }
            else
            {
                _phoneNumberCorrect = true;
                _bookingAttempt = false;
            }

            RaisePropertyChanged(() => PhoneNumberUnderlineColorName);
        }


        /// <summary>
        /// True only while a submission started by BookTeeTimeWithLoader has not finished; false
        /// before the first submission because _loader is null.
        /// </summary>
        public bool IsLoading => _loader != null && _loader.IsNotCompleted;
        public IMvxCommand AddPlayerCommand { get => _addPlayerCommand; set => SetProperty(ref _addPlayerCommand, value); }
        public IMvxCommand RemovePlayerCommand { get => _removePlayerCommand; set => SetProperty(ref _removePlayerCommand, value); }
        public IMvxCommand BookTeeTimeCommand { get => _bookTeeTimeCommand; set => SetProperty(ref _bookTeeTimeCommand, value); }
        /// <summary>
        /// Setting consent changes the booking at once but saves it in a fire-and-forget task,
        /// after which RaiseBooking refreshes the book and add commands.
        /// </summary>
        public bool Consent { get => Booking != null && Booking.Consent; set { Booking.SetConsent(value); MvxNotifyTask.Create(UpdateBookingAndRaise); } }
        public string PhoneNumber
        {
            get => Booking?.PhoneNumber;
            // Stores the number, refreshes the underline, revalidates and then saves in the
            // background; the validation step is what can switch the underline back from red.
            set
            {
                Booking.AddPhoneNumber(value);
                RaisePropertyChanged(() => PhoneNumberUnderlineColorName);
                ShowPhoneErrorValidation();
                MvxNotifyTask.Create(UpdateBookingAndRaise);
            }
        }
        private void DissmissPlayerTypePopup()
        {
            ShowPlayerTypePopup = false;
            _editableExtraPlayer = null;
        }
        /// <summary>
        /// The popup opens only when the course allows choosing a type; otherwise the command does
        /// nothing.
        /// </summary>
        private void ShowPlayerType()
        {
            if (CanSelectPlayerType)
            {
                ShowPlayerTypePopup = true;
            }
        }
        public IMvxCommand<PlayerType> AddPlayerTypeCommand { get; private set; }
        public IMvxCommand ShowPlayerTypePopupCommand { get; private set; }
        public IMvxCommand DissmissPlayerTypePopupCommand { get; private set; }
        public IMvxCommand<PlayerViewModel> EditPlayerTypeCommand { get; private set; }
        public string PlayerTypePopupTitle => "Kies een spelerstype";
        public string PlayerTypePopupOption1 => PlayerHelpers.GetPlayerTypeText(PlayerType.Greenfee);
        public string PlayerTypePopupOption2 => PlayerHelpers.GetPlayerTypeText(PlayerType.TicketOrMembership);
        public string PlayerTypeCancelText => "Annuleren";
        /// <summary>
        /// Opens the popup for an extra player instead of the booker; AddPlayerType later finds
        /// that player in AddedPlayers by name.
        /// </summary>
        private void EditPlayerType(PlayerViewModel player)
        {
            if (CanSelectPlayerType)
            {
                _editableExtraPlayer = player.Player;
                ShowPlayerTypePopup = true;
            }
        }
        public bool ShowPlayerTypePopup { get => _showPlayerTypePopup; set => SetProperty(ref _showPlayerTypePopup, value); }
        /// <summary>
        /// Blue once the booker has a type, grey before that.
        /// </summary>
        public string PlayerTypeLabelColor => Booking?.Booker != null && Booking.Booker.PlayerType.HasValue ? "PrimaryBlueDark" : "GreyDark";

        public bool CanSelectPlayerType { get; private set; }

        /// <summary>
        /// Picks the label in order: a fixed greenfee-only warning when types can't be chosen, a
        /// prompt when the booker has no type yet, otherwise the text for the booker's type.
        /// </summary>
        public string PlayerTypeLabelTitle
        {
            get
            {
                if (!CanSelectPlayerType)
                {
                    return " Let op! Alleen voor greenfee spelers";
                }
                if (Booking?.Booker == null || !Booking.Booker.PlayerType.HasValue)
                {
                    if (CanSelectPlayerType)
                    {
                        return "Selecteer spelerstype";
                    }
                }
                if (Booking?.Booker != null && Booking.Booker.PlayerType.HasValue)
                {
                    return PlayerHelpers.GetPlayerTypeText(Booking.Booker.PlayerType.Value);
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Applies the chosen type to the extra player being edited, or to the booker when no extra
        /// player is being edited. The booking is then saved before the popup closes and the label
        /// title and colour are refreshed. Does nothing when type selection is not allowed for the
        /// course.
        /// </summary>
        private async Task AddPlayerType(PlayerType playerType)
        {
            if (!CanSelectPlayerType)
            {
                return;
            }
            if (_editableExtraPlayer != null)
            {
                // Matches by name and the first match wins; if no added player has that name, the
                // null-conditional skips the change without error.
                Booking.AddedPlayers.FirstOrDefault(c => c.Name.Equals(_editableExtraPlayer.Name))?.AddPlayerType(playerType);
                UpdatePlayers();
                _editableExtraPlayer = null;
            }
            else
            {
                Booking.Booker.AddPlayerType(playerType);
            }

            await UpdateBooking().ConfigureAwait(false);
            ShowPlayerTypePopup = false;
            await RaisePropertyChanged(() => PlayerTypeLabelTitle);
            await RaisePropertyChanged(() => PlayerTypeLabelColor);
        }
        /// <summary>
        /// Called through MvxNotifyTask from the consent and phone setters, so an exception ends up
        /// on the task rather than being thrown into the setter.
        /// </summary>
        private async Task UpdateBookingAndRaise()
        {
            await UpdateBooking().ConfigureAwait(false);
            RaiseBooking();
        }
        /// <summary>
        /// Raises a change named BookTeeTime and re-evaluates the book and add commands; it needs
        /// BookingUpdated to have created both commands first.
        /// </summary>
        private void RaiseBooking()
        {
            RaisePropertyChanged(nameof(BookTeeTime));
            BookTeeTimeCommand.RaiseCanExecuteChanged();
            AddPlayerCommand.RaiseCanExecuteChanged();
        }

        private async Task UpdateBooking()
        {
            await UpdateBookingUseCase.Do(new UpdateBookingRequest(Booking)).ConfigureAwait(false);
        }

        /// <summary>
        /// Popup commands are built once here; the commands that depend on the booking are built in
        /// BookingUpdated.
        /// </summary>
        public CheckTeeTimeBookingViewModel()
        {
            Title = "Reservering afronden";
            TrackId = TrackView.GolfGoReserveringChecken;
            AddPlayerTypeCommand = new MvxAsyncCommand<PlayerType>(AddPlayerType);
            ShowPlayerTypePopupCommand = new MvxCommand(ShowPlayerType);
            DissmissPlayerTypePopupCommand = new MvxCommand(DissmissPlayerTypePopup);
            EditPlayerTypeCommand = new MvxCommand<PlayerViewModel>(EditPlayerType);
        }

        protected override void BookingUpdated()
        {
            // Commands are recreated on each booking update; the add command's CanExecute reads
            // CanAddPlayer.
            AddPlayerCommand = new MvxAsyncCommand(AddPlayer, () => CanAddPlayer);
            RemovePlayerCommand = new MvxAsyncCommand<PlayerViewModel>(RemovePlayer);
            BookTeeTimeCommand = new MvxCommand(BookTeeTimeWithLoader);
            base.BookingUpdated();
            // This runs before CanSelectPlayerType is recomputed below, so the check inside
            // AddPlayerType sees the value from the previous update.
            if (Booking?.Booker.PlayerType != null)
            {
                AddPlayerTypeCommand.Execute(Booking.Booker.PlayerType.Value);
            }
            // Type selection is allowed only when a course is known and it accepts non-greenfee
            // players; a missing filter or course counts as not allowed.
            CanSelectPlayerType = BookingFilter?.Course != null ? BookingFilter.Course.CanAddNonGreenFeePlayers : false;
            if (!CanSelectPlayerType)
            {
                // On courses that do not allow non-greenfee players, the booker is always set to
                // Greenfee. The player type popup is then disabled.
                Booking.Booker.AddPlayerType(PlayerType.Greenfee);
            }

            RaisePropertyChanged(() => Consent);
            RaisePropertyChanged(() => PhoneNumber);
            RaisePropertyChanged(() => PlayerTypeLabelTitle);
            RaiseBooking();
        }
        /// <summary>
        /// Compares all players with the expected count from the filter. With ExpectedPlayers 4,
        /// three players allow one more and four block adding. Missing players or a missing filter
        /// also disables adding.
        /// </summary>
        public bool CanAddPlayer => Booking?.AllPlayers == null || BookingFilter == null ? false : (Booking.AllPlayers.Count < (int)BookingFilter.ExpectedPlayers);
        protected override async Task GetBooking()
        {
            await base.GetBooking().ConfigureAwait(false);
            // When the stored extra players already reach the expected count, all of them are
            // dropped and the cleared booking is saved before the list is rebuilt. For example, 4
            // added players with ExpectedPlayers 4 are cleared, while 3 are kept.
            if (Booking.AddedPlayers.Count >= (int)BookingFilter.ExpectedPlayers)
            {
                Booking.AddedPlayers.Clear();
                await UpdateBooking();
                UpdatePlayers();
            }
            TrackBeginCheckoutEvent();
        }

        /// <summary>
        /// Only opens AddPlayerViewModel; nothing in this method changes the booking.
        /// </summary>
        private async Task AddPlayer()
        {
            await NavigationService.Navigate<AddPlayerViewModel>().ConfigureAwait(false);
        }

        protected override void UpdatePlayers()
        {
            // Builds a new read-only list with one PlayerViewModel per added player, each
            // constructed through the IoC container and prepared with its player.
            Players = new System.Collections.ObjectModel.ReadOnlyCollection<PlayerViewModel>(Booking.AddedPlayers.Select(cw => Mvx.IoCProvider.IoCConstruct<PlayerViewModel>().Prepare(cw)).ToList());
            // Until BookingUpdated has created the add command, only Players changes; after that,
            // the add button's state and CanAddPlayer are refreshed too.
            if (AddPlayerCommand != null)
            {
                RaisePropertyChanged(() => AddPlayerCommand);
                AddPlayerCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => CanAddPlayer);
            }
        }

        /// <summary>
        /// Removes the player, saves and rebuilds the list. Any exception is caught and discarded,
        /// so the list is rebuilt only when both earlier steps succeed.
        /// </summary>
        private async Task RemovePlayer(PlayerViewModel playerViewModel)
        {
            try
            {
                Booking.RemovePlayer(playerViewModel.Player);
                await UpdateBooking().ConfigureAwait(false);
                UpdatePlayers();
            }
            catch { }
        }
        private void BookTeeTimeWithLoader()
        {
            // Starts the submission and subscribes to the task's changes so that IsLoading is
            // raised again when the task finishes.
            _loader = MvxNotifyTask.Create(BookTeeTime);

            RaisePropertyChanged(() => IsLoading);
            _loader.PropertyChanged += LoaderChanged;
        }
        /// <summary>
        /// Raises IsLoading on every task change and unsubscribes once the task has completed, so
        /// the handler does not outlive the submission.
        /// </summary>
        private void LoaderChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            RaisePropertyChanged(() => IsLoading);
            if (_loader.IsCompleted)
            {
                _loader.PropertyChanged -= LoaderChanged;
            }
        }
        /// <summary>
        /// Local validation runs first, and only the first matching code in the order 4, 5, 6, 7
        /// produces feedback. Any invalid result stops before the server call, even when none of
        /// those codes matches.
        /// </summary>
        private async Task BookTeeTime()
        {
            ValidationResult validationResult = new BookingValidator().Validate(Booking);
            if (!validationResult.IsValid)
            {

                if (validationResult.Errors.Any(c => c.ErrorCode.Equals("4")))
                {
                    UserInteraction.Alert("De gekozen starttijd is helaas niet meer beschikbaar.");
                }
                else
                if (validationResult.Errors.Any(c => c.ErrorCode.Equals("5")))
                {
                    UserInteraction.Alert("U moet akkoord gaan met de voorwaarden");
                }
                else
                if (validationResult.Errors.Any(c => c.ErrorCode.Equals("6")))
                {
                    // Marking the attempt is what lets ShowPhoneErrorValidation turn the underline
                    // red instead of showing an alert.
                    _bookingAttempt = true;
                    ShowPhoneErrorValidation();
                }
                else
                if (validationResult.Errors.Any(c => c.ErrorCode.Equals("7")))
                {
                    UserInteraction.Alert("U moet nog een spelerstype opgeven");
                }
                return;
            }
            // The request carries the booking plus the member guid from Settings and the member id
            // from SettingsService.
            var bookResponse = await BookTeeTimeUseCase.Do(new BookTeeTimeRequest(Booking, Helpers.Settings.MemberGuidId, SettingsService.MemberId)).ConfigureAwait(false);
            if (!bookResponse.Success)
            {
                // Failures that are not a BookingException map to 0, which GetErrorMessage turns
                // into the fallback text unless an ErrorCode value equals 0.
                var bookingExceptionCode = (bookResponse.Exception as BookingException)?.ErrorCode ?? 0;
                UserInteraction.Alert(GetErrorMessage(bookingExceptionCode));
                return;
            }
            // The successful result is used as the transaction id of the purchase event.
            TrackPurchaseEvent(bookResponse.Result);
            await NavigationService.Navigate<BookingSummaryViewModel>().ConfigureAwait(false);
        }
        /// <summary>
        /// Sends a begin_checkout event with one item. ItemId joins the course number, the date as
        /// dd-MM-yyyy, the time as HHmm and the lowercase loop name with pipes, and the quantity is
        /// the total player count. The price comes from the filter, whereas the purchase event uses
        /// the course fee.
        /// </summary>
        private void TrackBeginCheckoutEvent()
        {
            var countryView = new BeginCheckOutEvent();
            countryView.Items = new System.Collections.Generic.List<CheckoutViewItem>();
            countryView.Items.Add(new CheckoutViewItem()
            {
                ItemId = $"{BookingFilter.Course.CourseNumber}|{Booking.Date:dd-MM-yyyy}|{Booking.Date:HHmm}|{BookingFilter.Loop.Name.ToLower()}",
                ItemName = Booking.Date.ToString("HH\\:mm"),
                Price = (double)BookingFilter.Price,
                ItemCategory = $"{BookingFilter.Holes.ToString().ToLower()}/{BookingFilter.Course.City.ToLower()}/{BookingFilter.Course.CourseNumber}-{BookingFilter.Course.Name.ToLower()}",
                ItemCategory2 = "true",
                ItemVariant = BookingFilter.IsExclusive ? "exclusive" : "non-exclusive",
                Quantity = Booking.AllPlayers.Count
            });
            Tracker.TrackEcommerceEvent(EcommerceEventType.begin_checkout, countryView, BookingFilter.TrackingProperties);
        }
        /// <summary>
        /// Uses the same item layout as begin_checkout, takes the price from the course fee and
        /// adds the transaction id from the booking result.
        /// </summary>
        private void TrackPurchaseEvent(string transactionId)
        {
            var countryView = new PurchaseEvent();
            countryView.TransActionId = transactionId;
            countryView.Items = new System.Collections.Generic.List<PurchaseItem>();
            countryView.Items.Add(new PurchaseItem()
            {
                ItemId = $"{BookingFilter.Course.CourseNumber}|{Booking.Date:dd-MM-yyyy}|{Booking.Date:HHmm}|{BookingFilter.Loop.Name.ToLower()}",
                ItemName = Booking.Date.ToString("HH\\:mm"),
                Price = (double)BookingFilter.Course.Fee,
                ItemCategory = $"{BookingFilter.Holes.ToString().ToLower()}/{BookingFilter.Course.City.ToLower()}/{BookingFilter.Course.CourseNumber}-{BookingFilter.Course.Name.ToLower()}",
                ItemCategory2 = "true",
                ItemVariant = BookingFilter.IsExclusive ? "exclusive" : "non-exclusive",
                Quantity = Booking.AllPlayers.Count
            });
            Tracker.TrackEcommerceEvent(EcommerceEventType.purchase, countryView, BookingFilter.TrackingProperties);
        }
        /// <summary>
        /// Maps a booking error code to a Dutch alert text. The two tee-time codes share one
        /// message, and UndocumentedError and every unlisted code share the fallback text.
        /// </summary>
        private string GetErrorMessage(int errorCode)
        {
            switch (errorCode)
            {
                case (int)ErrorCode.TeeTimeNotAvailable:
                case (int)ErrorCode.TeeTimeUnavailable:
                    return "Deze starttijd is niet (meer) beschikbaar.";
                case (int)ErrorCode.MissingPhoneOrEmailInReservation:
                    return "Telefoonnummer of emailadres is niet ingevuld";
                case (int)ErrorCode.TooManyPlayersForTeeTime:
                    return "Aantal spelers voor de geselecteerde starttijd is te hoog";
                case (int)ErrorCode.TotalFlightHandicapTooHigh:
                    return "De gezamenlijke handicap voor deze flight is te hoog";
                case (int)ErrorCode.WrongPlayerCategory:
                    return "Op basis van jouw lidmaatschap is deze tijd niet te boeken";
                case (int)ErrorCode.PlayerIsBlockedForReservation:
                    return "Je kunt geen reservering maken, om je reservering af te ronden kan je het beste contact opnemen met de golfbaan";
                case (int)ErrorCode.MoreThanOneBookingForADay:
                    return "Je mag op deze baan maar 1 reservering per dag maken";
                case (int)ErrorCode.TeeSheetError:
                    return "Deze starttijd geeft een foutmelding, om je reservering af te ronden kan je het beste contact opnemen met de golfbaan";
                case (int)ErrorCode.UndocumentedError:
                default:
                    return "Er is een onbekende fout opgetreden, om je reservering af te ronden kan je het beste contact opnemen met de golfbaan";
            }
        }
    }
}
