/*
 * Shows the confirmation screen after a booking is made, adding the course's phone and address and
 * two actions to call or navigate to it. When the base class reports a booking update, the course
 * details are fetched in the background and assigned to Course. That setter refreshes the phone
 * and address texts and re-checks whether both commands can run. The header image follows the
 * filter's course, the player list is rebuilt from the booking, and closing pops navigation back
 * to the main view model.
 */
using MideNex.Core.PresentationHints;
using MideNex.Core.ViewModels;
using MideNex.GolfGo.Application.Contracts;
using MideNex.GolfGo.Application.UseCases.Requests;
using MideNex.GolfGo.Domain.Entities;
using MideNex.Shared;
using MideNex.Shared.Domain.Entities;
using MideNex.ViewModels.GolfGo.AddPlayerViewModels;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Plugin.PhoneCall;
using MvvmCross.ViewModels;
using Fenmenix.Mvx.Plugin.Connect;
using System.Linq;
using System.Threading.Tasks;

namespace MideNex.ViewModels.GolfGo
{
    public class BookingSummaryViewModel : BaseBookingSummaryViewModel
    {
        #region plugins
        [MvxInject]
        public IMvxPhoneCallTask ComposePhone { get; set; }

        [MvxInject]
        public IGetCourseDetailsUseCase GetCourseDetailsUseCase { get; set; }

        [MvxInject]
        public IConnectPlugin Connect { get; set; }
        #endregion

        #region Commands
        public IMvxCommand PhoneCommand { get; private set; }
        public IMvxCommand AddressCommand { get; private set; }
        #endregion

        #region Properties
        public string HeaderImage => BookingFilter.Course.ImgUrl;
        public string SupportText => "Je ontvangt zo een mail met de bevestiging. Hierin informeren wij je ook over alles wat je moet weten over deze reservering. Veel plezier!";
        public string PhoneNumberTitle => "Telefoon";
        public string AddressTitle => "Adres";
        public string CloseText => "Sluiten";
        /// <summary>
        /// Stays null until a course-details request succeeds, which is why the getters and
        /// can-execute checks test for null first.
        /// </summary>
        private Course _course;

        public string PhoneNumberValue
        {
            get
            {
                if (!HasPhone()) return "-";
                return _course.PhoneNumber;
            }
        }

        public string AddressValue
        {
            get
            {
                if (!HasAddress()) return "-";
                // Shows a fixed link label rather than the address itself; whether an address
                // exists only decides between this label and "-".
                return "Kaart & route";
            }
        }

        public bool HasPhone()
        {
            if (_course != null && !string.IsNullOrWhiteSpace(_course.PhoneNumber)) return true;
            return false;
        }

        public bool HasAddress()
        {
            if (_course != null && !string.IsNullOrWhiteSpace(_course.Address)) return true;
            return false;
        }

        public Course Course
        {
            get => _course;
            set
            {
                _course = value;
                RaisePropertyChanged(() => PhoneNumberValue);
                RaisePropertyChanged(() => AddressValue);
                // The commands use HasPhone and HasAddress as can-execute checks, so without these
                // raises the buttons would keep the state they had before the course arrived.
                AddressCommand.RaiseCanExecuteChanged();
                PhoneCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        public BookingSummaryViewModel()
        {
            // Both commands are created here because the Course setter calls them, so they must
            // exist before Course is first assigned.
            PhoneCommand = new MvxCommand(PhoneClub, HasPhone);
            AddressCommand = new MvxCommand(NavigateToClub, HasAddress);

            Title = "Reservering gemaakt";
            TrackId = (TrackView?)57;
        }

        #region update
        protected override void BookingUpdated()
        {
            base.BookingUpdated();
            // The fetch runs without blocking this override; because of ConfigureAwait(false),
            // Course may be assigned off the calling thread.
            MvxNotifyTask.Create(async () => {
                await GetCourseInfo().ConfigureAwait(false);
            });
        }

        protected override void FilterUpdated()
        {
            base.FilterUpdated();
            // HeaderImage is read from BookingFilter, so bindings need this notice whenever the
            // filter changes.
            RaisePropertyChanged(() => HeaderImage);
        }

        protected override void UpdatePlayers()
        {
            // Each booking player gets a PlayerViewModel built through the IoC container and
            // prepared with that player, so injected members are filled in.
            var players = new System.Collections.ObjectModel.ReadOnlyCollection<PlayerViewModel>(Booking.AllPlayers.Select(cw => MvxIoCProvider.Instance.IoCConstruct<PlayerViewModel>().Prepare(cw)).ToList());

            // Hides the divider under the final player only. An empty player list makes
            // LastOrDefault return null, so the call is skipped.
            players.LastOrDefault()?.SetShowUnderline(false);
            Players = players;
        }
        #endregion

        protected override async Task CloseViewModel()
        {
            // Returns all the way to MainViewModel instead of just removing this screen from the
            // stack.
            await NavigationService.ChangePresentation(new PopToViewModelPresentationHint() {
                ViewModelType = typeof(MainViewModel)
            })
            .ConfigureAwait(false);
        }

        #region Commands
        /// <summary>
        /// Opens a dialer with the phone number of the Club
        /// </summary>
        private void PhoneClub()
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(_course.PhoneNumber))
                {
                    Connect.MakeCall(_course.Name, _course.PhoneNumber);
                }
            }
            catch
            {
                // Any exception from placing the call becomes this alert, so no error reaches the
                // command.
                UserInteraction.Alert("Het is niet mogelijk om te bellen met uw toestel", null, "", "OK");
            }
        }

        /// <summary>
        /// Opens navigation to the Club
        /// </summary>
        private void NavigateToClub()
        {

            try
            {
                // Missing parts still leave the separating spaces, so the check below only fails
                // when all three parts are empty or whitespace.
                var address = _course.Address + " " + _course.Postalcode + " " + _course.City;
                if (!string.IsNullOrWhiteSpace(address))
                {

                    Connect.NavigateLocation(address);
                }
            }
            catch
            {
                UserInteraction.Alert("Het is niet mogelijk om te navigeren", null, "", "OK");
            }
        }
        #endregion

        #region webservices

        private async Task GetCourseInfo()
        {
            // With no booking there is no course number to ask for, so Course keeps its current
            // value.
            if (Booking == null) return;
            var response = await GetCourseDetailsUseCase.Do(new GetCourseDetailsRequest(Booking.CourseNumber)).ConfigureAwait(false);

            // A failed or empty response leaves Course unchanged, so the texts keep showing "-"
            // and both commands stay disabled.
            if (!response.Success || response.Result == null) return;

            Course = response.Result;
        }
        #endregion
    }
}
