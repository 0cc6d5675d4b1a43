/*
 * Backs the member profile screen. It loads the member's profile and preference switches when the
 * view appears, changes or removes the profile photo, sends switch changes to the preferences
 * service, and navigates to related screens or logs out. ViewAppeared starts
 * LoadProfileAndSettings in a notify task. That method fetches the profile through AccountService,
 * then the preferences, and only then publishes Profile, whose setter refreshes the photo
 * properties and the command guards. Switch setters never write their field directly. They build a
 * notifier task whose callback sets the field, and PreferencesLoaded decides whether that task
 * only stores the value or sends it to NotificationPreferencesService first.
 */
using MideNex.Helpers;
using System;
using System.Linq;
using Mvx.Plugin.Style;
using System.Threading.Tasks;
using System.Collections.Generic;
using MvvmCross.Plugin.Email;
using MvvmCross.ViewModels;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Acr.UserDialogs;
using System.IO;
using MideNex.Shared.Interfaces.Services;
using System.ComponentModel.DataAnnotations;
using Fenmenix.Mvx.Plugin.Connect;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MideNex.Shared.Models;
using MideNex.Shared.Enums;
using MideNex.Shared.Exceptions;
using MideNex.Core.Interfaces;
using MideNex.ViewModels.Profile;
using LinqBuilder;
using MideNex.Shared;
using MideNex.Services.AccountManager.NotificationPreferences;
using Way.Xam.Plugin.Notifications.Abstractions;
using Way.Xam.Mvx.Plugin.UIHelpers;
using Xamarin.Essentials;
using MideNex.Shared.Interfaces;
using Preferences = MideNex.Shared.Enums.Preferences;

namespace MideNex.Core.ViewModels
{
    /// <summary>
    /// IsBusy, Title, TrackId, NavigationService, InformationText and ShowLoadingIndicator are not
    /// declared in this class, so they come from the base hierarchy and behave as defined there.
    /// </summary>
    public class ProfileViewModel : BaseLoadingViewModel
    {
        #region Title
        /// <summary>
        /// Static, so it is one value shared by every instance; SetTranslations copies it into the
        /// instance Title.
        /// </summary>
        public static string StaticTitle { get; private set; } = "Profiel";
        #endregion

        #region Members
        /// <summary>
        /// Guid of the signed-in member, re-read from settings each time the view appears and used
        /// to reload the profile after a photo change. Photo upload and delete use
        /// Helpers.Settings.MemberId instead of this value.
        /// </summary>
        private Guid _memberId;
        #endregion

        #region DependencyInjections

        /// <summary>
        /// These services are filled in by MvvmCross property injection after construction, so the
        /// constructor must not use them; every use below sits in commands or lifecycle methods
        /// that run later.
        /// </summary>
        [MvvmCross.IoC.MvxInjectAttribute]
        public IAccountService AccountService { get; set; }

        [MvvmCross.IoC.MvxInjectAttribute]
        public IProgressIndicator ProgressIndicator { get; set; }

        [MvvmCross.IoC.MvxInjectAttribute]
        public IUploadService UploadService { get; set; }

        [MvvmCross.IoC.MvxInjectAttribute]
        public IMedia MediaPlugin { get; set; }

        [MvvmCross.IoC.MvxInjectAttribute]
        public IPushNotificationsService PushNotificationsService { get; set; }

        [MvvmCross.IoC.MvxInjectAttribute]
        public INotificationPreferencesService NotificationPreferencesService { get; set; }

        [MvvmCross.IoC.MvxInjectAttribute]
        public IMvxComposeEmailTaskEx EmailTask { get; set; }

        [MvvmCross.IoC.MvxInjectAttribute]
        public ICache Cache { get; set; }

        /// <summary>
        /// Each notifier wraps the latest task for its operation and is replaced, not reused, every
        /// time that operation starts. The code raises a change for the notifier property after
        /// each replacement so bindings can follow the new task's state.
        /// </summary>
        public MvxNotifyTask ReceiveProfileAndSettingsNotifier { get; set; }
        public MvxNotifyTask UpdateReceiveEmailNotificationNotifier { get; set; }
        public MvxNotifyTask UpdateAvailableInSearchNotifier { get; set; }
        public MvxNotifyTask UpdateAvailableInMarkerSearchNotifier { get; set; }
        public MvxNotifyTask UpdateReceiveServiceNotificationsNotifier { get; set; }
        public MvxNotifyTask UpdateReceiveSystemNotificationsNotifier { get; set; }
        public MvxNotifyTask UpdateSubscribeToNewsLetterNotifier { get; set; }
        public MvxNotifyTask UpdateReceivePushNotificationsNotifier { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Commands are created before anything assigns Profile, because the Profile setter calls
        /// RaiseCanExecuteChanged on three of them and would fail on a null command. Profile is
        /// null here, so the club, password and username commands start disabled.
        /// </summary>
        public ProfileViewModel()
        {
            TakePictureCommand = new MvxAsyncCommand(DoTakePicture);
            ChoosePictureCommand = new MvxAsyncCommand(DoChoosePictureAsync);
            DeletePictureCommand = new MvxAsyncCommand(DeletePicture);
            ContactCommand = new MvxAsyncCommand(DoContact);
            LogoutCommand = new MvxAsyncCommand(DoLogoutAsync);
            CynelixPassCommand = new MvxAsyncCommand(NavigateToCynelixPass);
            ClubCommand = new MvxAsyncCommand(NavigateToClub, () => CanNavigateToClub);
            ChangePasswordCommand = new MvxAsyncCommand(NavigateToPassword, () => CanChangePassword);
            // ChangeUsernameCommand uses the CanChangePassword guard, so it enables and disables
            // together with ChangePasswordCommand.
            ChangeUsernameCommand = new MvxAsyncCommand(NavigateToChangeUsername, () => CanChangePassword);
            NavigateToRemoveProfileViewCommand = new MvxAsyncCommand(NavigateToRemoveProfileView);
            // Runs last and only sets texts and tracking values, so it needs no injected service.
            SetTranslations();
        }

        #endregion

        #region Methods

        #region Lifecycle overrides

        /// <summary>
        /// Marks the screen busy and the preferences unloaded before the base call, so values from
        /// an earlier showing are not treated as current.
        /// </summary>
        public override void ViewCreated()
        {
            SetIsBusy();
            base.ViewCreated();
        }

        /// <summary>
        /// Runs on every appearance, so coming back from the password or username screens starts a
        /// fresh load with the member id read again.
        /// </summary>
        public override void ViewAppeared()
        {
            SetIsBusy();
            _memberId = Helpers.Settings.MemberGuidId;
            
            // The load runs inside a notify task, so its completion and errors are held by the
            // task wrapper and not thrown into this lifecycle call. The RaisePropertyChanged after
            // it tells bindings that the notifier object itself was replaced.
            ReceiveProfileAndSettingsNotifier = MvxNotifyTask.Create(async () => {
                await LoadProfileAndSettings(_memberId);
            });
            RaisePropertyChanged(() => ReceiveProfileAndSettingsNotifier);
            
            base.ViewAppeared();
        }

        /// <summary>
        /// Resetting PreferencesLoaded matters: while it is false, switch setters only store values
        /// locally, so the values assigned during the next load are not sent back to the server as
        /// updates.
        /// </summary>
        private void SetIsBusy()
        {
            PreferencesLoaded = false;
            IsBusy = true;
        }

        #endregion

        #region Commands

        public IMvxAsyncCommand TakePictureCommand { get; private set; }
        public IMvxAsyncCommand ChoosePictureCommand { get; private set; }
        public IMvxCommand ContactCommand { get; private set; }
        public IMvxAsyncCommand LogoutCommand { get; private set; }
        public IMvxAsyncCommand DeletePictureCommand { get; private set; }
        public IMvxAsyncCommand CynelixPassCommand { get; private set; }
        public IMvxAsyncCommand ClubCommand { get; private set; }
        public IMvxAsyncCommand ChangePasswordCommand { get; private set; }
        public IMvxAsyncCommand ChangeUsernameCommand { get; private set; }
        public IMvxAsyncCommand NavigateToRemoveProfileViewCommand { get; private set; }

        #endregion

        #region Profile

        /// <summary>
        /// Clears Profile first. That raises its change and disables the guarded commands until the
        /// new profile is published.
        /// </summary>
        public async Task LoadProfileAndSettings(Guid memberOptions)
        {
            Profile = null;
            InformationText = "Je profiel wordt opgehaald...";
            ShowLoadingIndicator = true;
            IsBusy = true;

            try
            {
                var profile = await AccountService.GetProfileAsync(memberOptions)
                    .ConfigureAwait(false);

                // Preferences load before Profile is assigned, so the profile and the switches
                // appear together. LoadNotificationPreferences catches its own errors, so a
                // preference failure never reaches the catches below: the profile still shows, and
                // PreferencesLoaded stays false.
                await LoadNotificationPreferences().ConfigureAwait(false);

                // Cleared before Profile is published, so the loading message goes away as the
                // profile appears.
                InformationText = string.Empty;
                Profile = profile;
                // When the profile allows changes, the default change text from SetTranslations is
                // replaced. Nothing here restores it if a later load returns a profile that does
                // not allow changes.
                if (Profile.CanChangeProfileData)
                {
                    ChangeInformationText = "Je kan je profielgegevens wijzigen via mijn.clubportaal.example";
                }
            }
            catch (WebserviceException webserviceException)
            {
                LogManager.Error(webserviceException, nameof(ProfileViewModel), "LoadProfile");
                // Only the no-active-membership code gets its own message. For any other web
                // service error code, the loading text set above stays in place.
                if (webserviceException.ErrorCode == (int)ErrorCode.NoActiveMemberShip)
                {
                    InformationText = "U heeft geen actief CYNELIX nummer waardoor wij uw profiel niet kunnen ophalen. Neem contact op met uw golfclub.";
                }
            }
            catch (Exception exception)
            {
                LogManager.Error(exception, nameof(ProfileViewModel), "LoadProfile");
                // The generic error text is shown only when no profile was published. If the
                // failure came after Profile was set, the profile stays visible and the text is
                // not replaced.
                if (Profile == null)
                {
                    InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetProfile);
                }
            }
            finally
            {
                // Runs after success and after both catch paths, so the loading indicator and busy
                // state are always cleared.
                ShowLoadingIndicator = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Most text properties from here down are set once in SetTranslations;
        /// LoadProfileAndSettings may later replace ChangeInformationText. SetProperty raises a
        /// change only when the new value differs from the stored one.
        /// </summary>
        private string _changePhotoText;

        public string ChangePhotoText
        {
            get { return _changePhotoText; }
            set { SetProperty(ref _changePhotoText, value); }
        }

        /// <summary>
        /// The photo menu texts are fixed, expression-bodied values with no setter, so they never
        /// raise a change.
        /// </summary>
        public string TakePhotoText => "Neem foto";

        public string DeletePhotoText => "Verwijder foto";

        public string TakeLibraryPhotoText => "Kies bestaande foto";

        public string PhotoChoiceText => "Maak een keuze";

        private string _cynelixPassLabel;
        public string CynelixPassLabel
        {
            get { return _cynelixPassLabel; }
            set { SetProperty(ref _cynelixPassLabel, value); }
        }

        private string _cynelixPassSubtitleLabel;
        public string CynelixPassSubtitleLabel
        {
            get { return _cynelixPassSubtitleLabel; }
            set { SetProperty(ref _cynelixPassSubtitleLabel, value); }
        }

        private string _cynelixPassIcon;
        public string CynelixPassIcon
        {
            get { return _cynelixPassIcon; }
            set { SetProperty(ref _cynelixPassIcon, value); }
        }

        private string _profileInformationHeading;
        public string ProfileInformationHeading
        {
            get { return _profileInformationHeading; }
            set { SetProperty(ref _profileInformationHeading, value); }
        }

        private string _genderLabel;
        public string GenderLabel
        {
            get { return _genderLabel; }
            set { SetProperty(ref _genderLabel, value); }
        }

        private string _cynelixNumberLabel;
        public string CynelixNumberLabel
        {
            get { return _cynelixNumberLabel; }
            set { SetProperty(ref _cynelixNumberLabel, value); }
        }

        private string _contactInformationHeading;
        public string ContactInformationHeading
        {
            get { return _contactInformationHeading; }
            set { SetProperty(ref _contactInformationHeading, value); }
        }

        private string _emailAddressLabel;
        public string EmailAddressLabel
        {
            get { return _emailAddressLabel; }
            set { SetProperty(ref _emailAddressLabel, value); }
        }

        private string _passwordLabel;
        public string PasswordLabel
        {
            get { return _passwordLabel; }
            set { SetProperty(ref _passwordLabel, value); }
        }

        private string _changePasswordLabel;
        public string ChangePasswordLabel
        {
            get { return _changePasswordLabel; }
            set { SetProperty(ref _changePasswordLabel, value); }
        }

        private string _usernameLabel;
        public string UsernameLabel
        {
            get { return _usernameLabel; }
            set { SetProperty(ref _usernameLabel, value); }
        }

        private string _changeUsernameLabel;
        public string ChangeUsernameLabel
        {
            get { return _changeUsernameLabel; }
            set { SetProperty(ref _changeUsernameLabel, value); }
        }

        private string _settingsHeading;
        public string SettingsHeading
        {
            get { return _settingsHeading; }
            set { SetProperty(ref _settingsHeading, value); }
        }

        private string _communicationSettingsHeading;
        public string CommunicationSettingsHeading
        {
            get { return _communicationSettingsHeading; }
            set { SetProperty(ref _communicationSettingsHeading, value); }
        }

        private string _emailNotificationsText;
        public string EmailNotificationsText
        {
            get { return _emailNotificationsText; }
            set { SetProperty(ref _emailNotificationsText, value); }
        }

        private string _systemNotificationsText;
        public string SystemNotificationsText
        {
            get { return _systemNotificationsText; }
            set { SetProperty(ref _systemNotificationsText, value); }
        }

        private string _systemNotificationsDescriptionText;
        public string SystemNotificationsDescriptionText
        {
            get { return _systemNotificationsDescriptionText; }
            set { SetProperty(ref _systemNotificationsDescriptionText, value); }
        }

        private string _serviceNotificationsText;
        public string ServiceNotificationsText
        {
            get { return _serviceNotificationsText; }
            set { SetProperty(ref _serviceNotificationsText, value); }
        }

        private string _serviceNotificationsDescriptionText;
        public string ServiceNotificationsDescriptionText
        {
            get { return _serviceNotificationsDescriptionText; }
            set { SetProperty(ref _serviceNotificationsDescriptionText, value); }
        }

        private string _pushNotificationsText;
        public string PushNotificationsText
        {
            get { return _pushNotificationsText; }
            set { SetProperty(ref _pushNotificationsText, value); }
        }
        
        private string _availibilityText;
        public string AvailibilityText
        {
            get { return _availibilityText; }
            set { SetProperty(ref _availibilityText, value); }
        }
        
        private string _availibilityMarkerText;
        public string AvailibilityMarkerText
        {
            get { return _availibilityMarkerText; }
            set { SetProperty(ref _availibilityMarkerText, value); }
        }

        private string _changeInformationText;
        public string ChangeInformationText
        {
            get { return _changeInformationText; }
            set { SetProperty(ref _changeInformationText, value); }
        }

        private string _subscribeToNewsletterText;
        public string SubscribeToNewsletterText
        {
            get { return _subscribeToNewsletterText; }
            set { SetProperty(ref _subscribeToNewsletterText, value); }
        }

        private string _contactText;
        public string ContactText
        {
            get { return _contactText; }
            set { SetProperty(ref _contactText, value); }
        }

        private string _logoutText;
        public string LogoutText
        {
            get { return _logoutText; }
            set { SetProperty(ref _logoutText, value); }
        }
        
        private string _removeProfileText;
        public string RemoveProfileText
        {
            get { return _removeProfileText; }
            set { SetProperty(ref _removeProfileText, value); }
        }

        /// <summary>
        /// Both values are derived from Profile and have no setter. The Profile setter and the
        /// photo methods raise their changes by name instead.
        /// </summary>
        public bool HasProfileImage => Profile != null && !string.IsNullOrEmpty(Profile.PhotoUrl);

        public string PhotoUrl => Profile?.PhotoUrl;

        /// <summary>
        /// Always false, so views bound to it keep the developer rows hidden. The values below read
        /// EnvironmentVariables and the app version from Xamarin.Essentials.
        /// </summary>
        public bool ShowDevData => false;

        public string DevAnalyticsTitle => "Analytics";

        public string DevAnalyticsUrl => EnvironmentVariables.NotificationAction;

        public string DevBuildTitle => "Build";

        public string DevBuild => EnvironmentVariables.AppTitle;

        public string DevVersionTitle => "Versie";

        public string DevVersion => AppInfo.VersionString;

        /// <summary>
        /// A public field, not a property, so setting it raises no change notification. It decides
        /// whether switch setters call the server: it is false after a reset and during a load, and
        /// becomes true only after every preference value has been assigned.
        /// </summary>
        public bool PreferencesLoaded;

        /// <summary>
        /// Fetches all member preferences in one call and maps each entry to its switch by its
        /// Preferences key.
        /// </summary>
        private async Task LoadNotificationPreferences()
        {
            try
            {
                var preferences = await NotificationPreferencesService.GetMemberPreferences().ConfigureAwait(false);

                // These assignments run while PreferencesLoaded is still false, so each setter
                // takes the local-only path and no update is sent.
                ReceiveEmailNotifications = NotificationPreferencesService.GetMemberPreferenceEnabled(preferences, Preferences.ReceiveNotificationsByEmail);
                AvailableInSearch = NotificationPreferencesService.GetMemberPreferenceEnabled(preferences, Preferences.IsAvailableInSearch);
                AvailableInMarkerSearch = NotificationPreferencesService.GetMemberPreferenceEnabled(preferences, Preferences.IsAvailableInMarkerSearch);
                SubscribeToNewsLetter = NotificationPreferencesService.GetMemberPreferenceEnabled(preferences, Preferences.ReceiveRalbeNiaEmailNewsletter);
                ReceivePushNotifications = NotificationPreferencesService.GetMemberPreferenceEnabled(preferences, Preferences.ReceivePushNotifications);
                ReceiveServiceNotifications = NotificationPreferencesService.GetMemberPreferenceEnabled(preferences, Preferences.ReceiveServiceNotifications);
                ReceiveSystemNotifications = NotificationPreferencesService.GetMemberPreferenceEnabled(preferences, Preferences.ReceiveActualityNotifications);

                // Must stay after the assignments. If it were set above them, every loaded value
                // would be sent back to the server as a change.
                PreferencesLoaded = true;
            }
            catch (Exception exception)
            {
                // The failure is only logged. The switches keep their earlier values and the flag
                // stays false, so later toggles are stored locally but not sent.
                LogManager.Error(exception, Array.Empty<string>());
            }
        }

        #region NotificationPreferences

        /// <summary>
        /// The backing field changes only through the callback passed to
        /// CreatePreferenceUpdateNotifier, never directly in the setter.
        /// </summary>
        private bool _receiveEmailNotifications = false;
        public bool ReceiveEmailNotifications
        {
            get
            {
                return _receiveEmailNotifications;
            }
            set
            {
                // The setter does not store value itself. The created task invokes the callback,
                // which writes the field, so the getter returns the old value until that callback
                // has run.
                UpdateReceiveEmailNotificationNotifier = CreatePreferenceUpdateNotifier(Preferences.ReceiveNotificationsByEmail, value, _receiveEmailNotifications, nameof(ReceiveEmailNotifications),
                    (bool enabled) => {
                        _receiveEmailNotifications = enabled;
                    });
                RaisePropertyChanged(() => UpdateReceiveEmailNotificationNotifier);
            }
        }

        private bool _subscribeToNewsLetter = false;
        public bool SubscribeToNewsLetter
        {
            get
            {
                return _subscribeToNewsLetter;
            }
            set
            {
                UpdateSubscribeToNewsLetterNotifier = CreatePreferenceUpdateNotifier(Preferences.ReceiveRalbeNiaEmailNewsletter, value, _subscribeToNewsLetter, nameof(SubscribeToNewsLetter),
                    (bool enabled) => {
                        _subscribeToNewsLetter = enabled;
                    });
                RaisePropertyChanged(() => UpdateSubscribeToNewsLetterNotifier);
            }
        }

        private bool _availableInSearch = false;
        public bool AvailableInSearch
        {
            get
            {
                return _availableInSearch;
            }
            set
            {
                UpdateAvailableInSearchNotifier = CreatePreferenceUpdateNotifier(Preferences.IsAvailableInSearch, value, _availableInSearch, nameof(AvailableInSearch),
                    (bool enabled) => {
                        _availableInSearch = enabled;
                    });
                RaisePropertyChanged(() => UpdateAvailableInSearchNotifier);
            }
        }
        
        private bool _availableInMarkerSearch = false;
        public bool AvailableInMarkerSearch
        {
            get
            {
                return _availableInMarkerSearch;
            }
            set
            {
                UpdateAvailableInMarkerSearchNotifier = CreatePreferenceUpdateNotifier(Preferences.IsAvailableInMarkerSearch, value, _availableInMarkerSearch, nameof(AvailableInMarkerSearch),
                    (bool enabled) => {
                        _availableInMarkerSearch = enabled;
                    });
                RaisePropertyChanged(() => UpdateAvailableInMarkerSearchNotifier);
            }
        }

        private bool _receiveServiceNotifications = false;
        public bool ReceiveServiceNotifications
        {
            get
            {
                return _receiveServiceNotifications;
            }
            set
            {
                UpdateReceiveServiceNotificationsNotifier = CreatePreferenceUpdateNotifier(Preferences.ReceiveServiceNotifications, value, _receiveServiceNotifications, nameof(ReceiveServiceNotifications), 
                    (bool enabled) => {
                        _receiveServiceNotifications = enabled;
                    });
                RaisePropertyChanged(() => UpdateReceiveServiceNotificationsNotifier);
            }
        }

        private bool _receiveSystemNotifications = false;
        public bool ReceiveSystemNotifications
        {
            get
            {
                return _receiveSystemNotifications;
            }
            set
            {
                UpdateReceiveSystemNotificationsNotifier = CreatePreferenceUpdateNotifier(Preferences.ReceiveActualityNotifications, value, _receiveSystemNotifications, nameof(ReceiveSystemNotifications), 
                    (bool enabled) => {
                        _receiveSystemNotifications = enabled;
                    });
                RaisePropertyChanged(() => UpdateReceiveSystemNotificationsNotifier);
            }
        }

        private bool _receivePushNotifications = false;
        public bool ReceivePushNotifications
        {
            get
            {
                return _receivePushNotifications;
            }
            set
            {
                // Copied so the request can be overridden below without changing what the caller
                // passed.
                var newValue = value;
                
                // if hardware is not registered yet, this preference cannot be updated
                if (!PushNotificationsService.IsRegistreredForPushNotifications())
                {
                    // On a device that is not registered, the request becomes false. With
                    // preferences loaded, false is then sent to the server, so the switch cannot
                    // be turned on until registration.
                    newValue = false;
                }
                
                UpdateReceivePushNotificationsNotifier = CreatePreferenceUpdateNotifier(Preferences.ReceivePushNotifications, newValue, _receivePushNotifications, nameof(ReceivePushNotifications), 
                    (bool enabled) => {
                        _receivePushNotifications = enabled;
                    });
                RaisePropertyChanged(() => UpdateReceivePushNotificationsNotifier);
            }
        }

        /// <summary>
        /// Local-only path. The callback stores the value, and the named property is raised so the
        /// bound switch redraws; the service is not called.
        /// </summary>
        private MvxNotifyTask CreateEmptyUpdateNotifier(bool value, string nameOfPropertyToUpdate, Action<bool> preferenceCallback)
        {
            return MvxNotifyTask.Create(async () => {
                // Do nothing as the preferences are not yet loaded
                preferenceCallback.Invoke(value);
                
                // Triggers update on the UI
                await RaisePropertyChanged(nameOfPropertyToUpdate)
                    .ConfigureAwait(false);
            });
        }

        /// <summary>
        /// The path is chosen when the setter runs. PreferencesLoaded false gives the local-only
        /// notifier, and true gives one that sends the change. The flag is not checked again inside
        /// the task.
        /// </summary>
        private MvxNotifyTask CreatePreferenceUpdateNotifier(Preferences pref, bool value, bool originalValue, string nameOfPropertyToUpdate, Action<bool> preferenceCallback)
        {
            if (!PreferencesLoaded) {
                return CreateEmptyUpdateNotifier(value, nameOfPropertyToUpdate, preferenceCallback);
            } else {
                // On the server path the task awaits UpdateMemberPreference, which writes the
                // field only after the service has answered.
                return MvxNotifyTask.Create(async () => {
                    await UpdateMemberPreference(pref, value, nameOfPropertyToUpdate, preferenceCallback);
                });
            }
        }

        /// <summary>
        /// Sends one preference, then stores what the server returned rather than what was
        /// requested, so the switch shows the server's state.
        /// </summary>
        private async Task UpdateMemberPreference(Preferences preference, bool enabled, string nameOfPropertyToUpdate, Action<bool> preferenceCallback)
        {
            try
            {
                try {
                    var memberPreference = new MemberPreference {
                        PreferenceId = preference,
                        Enabled = enabled
                    };

                    var updatedPreference = await NotificationPreferencesService.UpdateMemberPreference(memberPreference).ConfigureAwait(false);
                    // Example: the member turns email notifications on, so enabled is true. If the
                    // returned preference has Enabled false, the field becomes false and the
                    // switch flips back.
                    preferenceCallback.Invoke(updatedPreference.Enabled);
                } catch (Exception ex) {
                    // On failure the field gets the opposite of the request. For a switch that was
                    // just flipped, that is the value it held before: requesting true and failing
                    // stores false.
                    preferenceCallback.Invoke(!enabled);
                    
                    LogManager.Error(ex, Array.Empty<string>());
                }
            }
            finally
            {
                // In finally, so the bound switch is redrawn from the field after both success and
                // failure.
                await RaisePropertyChanged(nameOfPropertyToUpdate)
                    .ConfigureAwait(false);
            }
        }

        #endregion

        private Profile _profile;
        /// <summary>
        /// Setting the profile also refreshes the derived photo properties. It re-evaluates the
        /// club, password and username command guards, which all read Profile.
        /// </summary>
        public Profile Profile
        {
            get { return _profile; }
            set
            {
                // Assigned without an equality check, so every set raises all three changes and
                // re-evaluates the guards, even when the same instance is assigned again.
                _profile = value;

                RaisePropertyChanged(() => Profile);
                RaisePropertyChanged(() => PhotoUrl);
                RaisePropertyChanged(() => HasProfileImage);

                ClubCommand.RaiseCanExecuteChanged();
                ChangePasswordCommand.RaiseCanExecuteChanged();
                ChangeUsernameCommand.RaiseCanExecuteChanged();
            }
        }

        #endregion

        #region UploadProfilePicture

        /// <summary>
        /// Takes a front-camera photo named after the member id and uploads it. It then reloads the
        /// profile, so Profile reflects the photo the server stored.
        /// </summary>
        private async Task DoTakePicture()
        {
            try
            {
                await MediaPlugin.Initialize().ConfigureAwait(false);

                // If the camera is unavailable or photos are unsupported, the command ends without
                // any message.
                if (MediaPlugin.IsCameraAvailable && MediaPlugin.IsTakePhotoSupported)
                {
                    var mediaFile = await MediaPlugin.TakePhotoAsync(new StoreCameraMediaOptions
                    {
                        DefaultCamera = CameraDevice.Front,
                        SaveToAlbum = false,
                        Name = $"{Helpers.Settings.MemberId}.jpg"
                    });

                    if (mediaFile != null)
                    {
                        // UpdateProfilePhoto handles its own errors and shows its own alert, so
                        // the profile reload below also runs after a failed upload.
                        await UpdateProfilePhoto(mediaFile).ConfigureAwait(false);

                        var profile = await AccountService.GetProfileAsync(_memberId)
                            .ConfigureAwait(false);

                        Profile = profile;
                    }
                }
            }
            catch (NotSupportedException)
            {
                // A platform without camera support and refused permissions each get their own
                // alert. Any other exception is only logged.
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert(
                    "De camera is niet beschikbaar. Deze hebben wij nodig om een foto te kunnen maken.", null,
                    "Toegang tot camera en opslag", "OK");
            }
            catch (MediaPermissionException)
            {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert(
                    "We hebben geen toegang tot de camera en opslagruimte gekregen. Deze hebben wij nodig om een foto te kunnen maken.",
                    null,
                    "Toegang tot camera en opslag", "OK");
            }
            catch (Exception exception)
            {
                LogManager.Error(exception, exception.Message);
            }
        }

        /// <summary>
        /// Uses CrossMedia.Current directly rather than the injected MediaPlugin. After picking, it
        /// follows the same upload-then-reload path as taking a photo.
        /// </summary>
        private async Task DoChoosePictureAsync()
        {
            try
            {
                await CrossMedia.Current.Initialize();

                if (CrossMedia.Current.IsPickPhotoSupported)
                {
                    var mediaFile = await CrossMedia.Current.PickPhotoAsync();
                    if (mediaFile != null)
                    {
                        await UpdateProfilePhoto(mediaFile);
                        var profile = await AccountService.GetProfileAsync(_memberId)
                            .ConfigureAwait(false);

                        Profile = profile;
                    }
                }
            }
            catch (NotSupportedException)
            {
            }
            catch (MediaPermissionException)
            {
                // Only a refused permission shows an alert. A NotSupportedException ends the
                // command with no message, and other exceptions are not caught here, so they leave
                // the command.
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert(
                    "We hebben geen toegang tot de opslagruimte gekregen. Deze hebben wij nodig om een foto te kunnen kiezen.", 
                    null, "Toegang tot opslag", "OK");
            }
        }

        /// <summary>
        /// Deletes the stored photo for the member and copies the URL the service returns into the
        /// current Profile.
        /// </summary>
        private async Task DeletePicture()
        {
            try
            {
                ProgressIndicator.Show();
                var response = await UploadService.DeleteProfilePhoto(Helpers.Settings.MemberId);
                // Profile is changed in place, so its setter does not run. Any failure, including
                // a null Profile, is caught without a message, and the finally still raises
                // Profile and PhotoUrl and hides the progress indicator.
                Profile.PhotoUrl = response.PhotoUrl;
            }
            catch (Exception)
            {
            }
            finally
            {
                await RaisePropertyChanged(() => Profile).ConfigureAwait(false);
                await RaisePropertyChanged(() => PhotoUrl).ConfigureAwait(false);
                ProgressIndicator.Dismiss();
            }
        }

        /// <summary>
        /// Uploads the file and writes the returned URL into Profile. On any failure it puts the
        /// old URL back and shows an alert instead of rethrowing, so callers continue normally.
        /// </summary>
        private async Task UpdateProfilePhoto(MediaFile mediaFile)
        {
            // Captured before the upload so the catch can restore the photo URL if the upload
            // fails.
            var oldProfilePictureUrl = Profile?.PhotoUrl;

            try
            {
                ProgressIndicator.Show();
                // Raised before the upload starts, so bindings re-read Profile and PhotoUrl while
                // the progress indicator is shown.
                await RaisePropertyChanged(() => Profile).ConfigureAwait(false);
                await RaisePropertyChanged(() => PhotoUrl).ConfigureAwait(false);

                // The whole file is read into memory and sent with a fixed JPEG content type. A
                // null file would send null bytes and an empty path, although both callers here
                // pass only a non-null file.
                var response = await UploadService.UpdateProfilePhotoAsync(Helpers.Settings.MemberId,
                    mediaFile == null ? null : ReadFully(mediaFile.GetStream()), mediaFile == null ? string.Empty : mediaFile.Path, "image/jpeg");

                // Profile can be null when the earlier load failed; then only the change
                // notifications below take effect.
                if (Profile != null)
                {
                    Profile.PhotoUrl = response.PhotoUrl;
                }
                
                await RaisePropertyChanged(() => Profile).ConfigureAwait(false);
                await RaisePropertyChanged(() => PhotoUrl).ConfigureAwait(false);
                ProgressIndicator.Dismiss();
            }
            catch (Exception ex)
            {
                if (Profile != null)
                {
                    Profile.PhotoUrl = oldProfilePictureUrl;
                }
                
                await RaisePropertyChanged(() => Profile).ConfigureAwait(false);
                ProgressIndicator.Dismiss();

                LogManager.Error(ex, new string[] { nameof(ProfileViewModel), nameof(UpdateProfilePhoto) });

                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert(
                    "Het is door een onbekende fout op dit moment niet mogelijk om je profielfoto te wijzigen. Probeer het later nog eens", 
                    () => { }, "Er is een fout opgetreden", "OK");
            }
        }

        /// <summary>
        /// Copies the stream into a byte array in chunks of up to 16 KB. Example: a 40 KB stream
        /// might be read as 16, 16 and 8 KB, and then Read returns 0 and the loop ends. An empty
        /// stream gives an empty array.
        /// </summary>
        private byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
        #endregion

        #region Navigate

        /// <summary>
        /// Opens the help page in the system browser; no state in this view model changes.
        /// </summary>
        private async Task DoContact()
        {
            await Browser.OpenAsync("http://www.clubportaal.example/app/faq").ConfigureAwait(false);
        }

        /// <summary>
        /// Notifications and the cached CYNELIX cards are cleared before the logout call, so none
        /// of them are left for the next user. If a step throws, the rest are skipped and the user
        /// sees an alert.
        /// </summary>
        private async Task DoLogoutAsync()
        {
            try
            {
                NotificationManager.ClearNotifications();
                // The key comes from CynelixPassViewModel, so this removes the card list that
                // class stores under it.
                await Cache.RemoveAsync<List<string>>(CynelixPassViewModel.StoredCynelixCardsKey);
                await AccountManager.Logout(true);
            }
            catch (Exception exception)
            {
                LogManager.Error(exception, nameof(ProfileViewModel), nameof(DoLogoutAsync));

                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert(
                    "Het is door een onbekende fout op dit moment niet mogelijk om uit te loggen. Probeer het later nog eens",
                    () => { }, "Er is een fout opgetreden", "OK");
            }
        }

        private async Task NavigateToClub()
        {
            // The command is enabled only while CanNavigateToClub holds, so Profile and Club are
            // non-null with a non-zero id when Club.Id is passed to the club screen.
            await NavigationService.Navigate<int>(typeof(ClubDetailViewModel), Profile.Club.Id).ConfigureAwait(false);
        }

        private async Task NavigateToCynelixPass()
        {
            await NavigationService.Navigate<CynelixPassViewModel>().ConfigureAwait(false);

        }

        /// <summary>
        /// A club id of 0 counts as no club, so the club command stays disabled.
        /// </summary>
        private bool CanNavigateToClub => Profile != null && Profile.Club != null && Profile.Club.Id != 0;

        private async Task NavigateToPassword()
        {
            // Passes the member's numeric id to the password screen. The command is enabled only
            // while CanChangePassword confirms Profile and a non-zero MemberId.
            await NavigationService.Navigate<int>(typeof(ChangePasswordViewModel), Profile.MemberId).ConfigureAwait(false);
        }

        private async Task NavigateToChangeUsername()
        {
            await NavigationService.Navigate<int>(typeof(ChangeUsernameViewModel), Profile.MemberId).ConfigureAwait(false);
        }

        private async Task NavigateToRemoveProfileView()
        {
            // Has no parameter and no guard, so it is available even before a profile has loaded.
            await NavigationService.Navigate(typeof(RemoveProfileViewModel)).ConfigureAwait(false);
        }

        /// <summary>
        /// A member id of 0 is treated as no member. NavigateToChangeUsername relies on the same
        /// guard before it reads Profile.MemberId.
        /// </summary>
        private bool CanChangePassword => Profile != null && Profile.MemberId != 0;

        #endregion
        #endregion

        /// <summary>
        /// Called once from the constructor. Apart from Title and TrackId, these are display texts;
        /// LoadProfileAndSettings may later replace ChangeInformationText.
        /// </summary>
        private void SetTranslations()
        {
            Title = StaticTitle;
            TrackId = TrackView.Profiel;
            CynelixPassLabel = "CYNELIX pas";
            CynelixPassSubtitleLabel = "";
            CynelixPassIcon = "splashscreen_logo_cynelix";
            ProfileInformationHeading = "PROFIELGEGEVENS";
            GenderLabel = "Geslacht";
            CynelixNumberLabel = "CYNELIX-nummer";
            ChangeInformationText = "Wil je je profielgegevens wijzigen? Doe dit via je club";
            ContactInformationHeading = "LOGINGEGEVENS MIJN.CLUBPORTAAL.EXAMPLE/CLUBPORTAAL.EXAMPLE APP";
            EmailAddressLabel = "E-mailadres";
            PasswordLabel = "Wachtwoord";
            ChangePasswordLabel = "Wijzig";
            UsernameLabel = "E-mailadres";
            ChangeUsernameLabel = "Wijzig";
            SettingsHeading = "INSTELLINGEN VAN DE APP";
            EmailNotificationsText = "Ik wil notificaties ontvangen via e-mail";
            PushNotificationsText = "Ik wil notificaties ontvangen op mijn telefoon";
            AvailibilityText = "Anderen kunnen mij toevoegen als vriend";
            AvailibilityMarkerText = "Anderen kunnen mij vinden als marker";
            CommunicationSettingsHeading = "BERICHTEN VAN CLUBPORTAAL.EXAMPLE";
            SystemNotificationsText = "Stuur mij berichten over de app via e-mail";
            ServiceNotificationsText = "Stuur mij motiverende berichten via e-mail";
            SubscribeToNewsletterText = "Ik wil de Clubportaal.example nieuwsbrief ontvangen";
            SystemNotificationsDescriptionText = "Je ontvangt berichten bij interessante ontwikkelingen, onderhoud of updates van de app.";
            ServiceNotificationsDescriptionText = "Je ontvangt persoonlijke berichten die je stimuleren en motiveren meer te golfen.";
            ChangeInformationText = "Wil je je profielgegevens wijzigen? Doe dit via je club";
            ChangePhotoText = "FOTO\nAANPASSEN";
            ContactText = "Vragen? Ga naar clubportaal.example/app/faq";
            LogoutText = "Uitloggen";
            RemoveProfileText = "Account verwijderen";
        }
    }
}
