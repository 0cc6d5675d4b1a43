/*
 * Shows the details of one club, chosen by the integer id passed at navigation. Initialize loads
 * the club through the club service and sets Club, which notifies every property derived from it.
 * Three commands let the user phone, email or open the club's website, and each one does nothing
 * when the club or that detail is missing. Flags and label texts tell the view which contact rows
 * and lines to show.
 */
using System;
using System.Threading.Tasks;
using MideNex.Shared;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Club;
using MvvmCross.Plugin.Email;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using Xamarin.Essentials;
using MideNex.Helpers;

namespace MideNex
{
    public class ClubDetailViewModel : BaseLoadingViewModel,
        IMvxViewModel<int>
    {
        /// <summary>
        /// Stored by Prepare and read by Initialize to fetch the club.
        /// </summary>
        private int _clubId;

        [MvxInject]
        public IClubService ClubService { get; set; }

        [MvxInject]
        public IMvxComposeEmailTaskEx EmailTask { get; set; }

        [MvxInject]
        public INativeFunctions NativeFunctions { get; set; }

        private MideNex.Shared.Models.Club.Club _club;
        public MideNex.Shared.Models.Club.Club Club
        {
            get => _club;
            set
            {
                // Every computed property derived from Club must be notified here; a new derived
                // property that is left out will not refresh when the club loads.
                _club = value;
                RaisePropertyChanged(() => Club);
                RaisePropertyChanged(() => WebsiteText);
                RaisePropertyChanged(() => EmailAddressText);
                RaisePropertyChanged(() => PhoneNumberText);
                RaisePropertyChanged(() => ShowFirstLine);
                RaisePropertyChanged(() => ShowSecondLine);
                RaisePropertyChanged(() => HasClubContact);
            }
        }

        private IMvxCommand _phoneNumberCommand;
        private IMvxCommand _emailAddressCommand;
        private IMvxCommand _websiteCommand;

        public ClubDetailViewModel()
        {
            TrackId = TrackView.Club;

            // Dials only when a club is loaded and its phone number has non-whitespace content;
            // the club name goes to the native call as well.
            _phoneNumberCommand = new MvxCommand(() =>
            {
                if (Club != null && !string.IsNullOrWhiteSpace(Club.PhoneNumber))
                {
                    NativeFunctions.MakeCall(Club.Name, Club.PhoneNumber);
                }
            });

            _emailAddressCommand = new MvxCommand(() =>
            {
                // Composes only when the device reports that it can send email. Only the recipient
                // is filled in: the other text fields are empty and no attachment is passed.
                if (EmailTask.CanSendEmail && Club != null && !string.IsNullOrWhiteSpace(Club.EmailAddress))
                {
                    EmailTask.ComposeEmail(Club.EmailAddress, string.Empty, string.Empty, string.Empty, false, null);
                }
            });

            _websiteCommand = new MvxAsyncCommand(OpenClubUrl);
        }

        /// <summary>
        /// True when at least one of email, phone or website is non-empty.
        /// </summary>
        public bool HasClubContact => Club != null && (!string.IsNullOrEmpty(Club.EmailAddress) || !string.IsNullOrEmpty(Club.PhoneNumber) || !string.IsNullOrEmpty(Club.Website));

        public bool ShowFirstLine
        {
            get
            {
                // Before the club is loaded, both line flags return true.
                if (_club == null)
                {
                    return true;
                }

                return !string.IsNullOrEmpty(_club.PhoneNumber);
            }
        }

        public bool ShowSecondLine
        {
            get
            {
                if (_club == null)
                {
                    return true;
                }

                // The second line shows only when both website and email are present; one of them
                // alone hides it.
                return !string.IsNullOrEmpty(_club.Website) && !string.IsNullOrEmpty(_club.EmailAddress);
            }
        }

        /// <summary>
        /// Each label text is empty when its value is missing, so the view shows no caption for an
        /// absent detail.
        /// </summary>
        public string PhoneNumberText => Club == null || string.IsNullOrEmpty(Club.PhoneNumber) ? string.Empty : "Telefoon";

        public string EmailAddressText => Club == null || string.IsNullOrEmpty(Club.EmailAddress) ? string.Empty : "E-mailadres";

        public string WebsiteText => Club == null || string.IsNullOrEmpty(Club.Website) ? string.Empty : "Website";

        public IMvxCommand PhoneNumberCommand => _phoneNumberCommand;

        public IMvxCommand EmailAddressCommand => _emailAddressCommand;

        public IMvxCommand WebsiteCommand => _websiteCommand;

        public void Prepare(int clubId)
        {
            _clubId = clubId;
        }

        /// <summary>
        /// On success, InformationText is cleared and ShowContent turns true. On failure,
        /// ShowContent stays as it was and InformationText holds the helper's error text. The
        /// finally block hides the loading indicator in both cases.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            ShowLoadingIndicator = true;
            InformationText = "Clubinformatie wordt opgehaald...";

            try
            {
                var club = await ClubService.GetClubAsync(_clubId).ConfigureAwait(false);
                Club = club;

                InformationText = string.Empty;
                ShowContent = true;
            }
            catch (Exception e)
            {
                LogManager.Error(e, nameof(ClubDetailViewModel), nameof(Initialize));
                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionShowClubInfo);
            }
            finally
            {
                ShowLoadingIndicator = false;
            }
        }

        private async Task OpenClubUrl()
        {
            if (Club != null && !string.IsNullOrEmpty(Club.Website))
            {
                var url = Club.Website;
                if (!url.StartsWith("http://", StringComparison.CurrentCulture) && !url.StartsWith("https://", StringComparison.CurrentCulture))
                {
                    url = $"https://{url}";
                }

                await Browser.OpenAsync(url).ConfigureAwait(false);
            }
        }
    }
}
