/*
 * Screen for deleting the member account, with the newsletter preference shown alongside. Each
 * time the view appears it marks itself busy, clears PreferencesLoaded and loads the member's
 * preferences. Until they load, setting SubscribeToNewsLetter only changes the local value; after
 * that, each change goes to the server and the confirmed or reverted value is written back.
 * Deletion needs the exact confirmation word to be typed, which enables the button, then a
 * confirmation dialog, then a profile reset and navigation to the introduction screen.
 */
using System;
using System.Threading.Tasks;
using MideNex.Core.Interfaces;
using MideNex.Services.AccountManager.NotificationPreferences;
using MideNex.Shared;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace MideNex.Core.ViewModels
{
    public class RemoveProfileViewModel : BaseLoadingViewModel
    {
        /// <summary>
        /// Compared with the input by case-sensitive ordinal equality, so "delete" or " DELETE"
        /// does not match.
        /// </summary>
        private const string DeleteConfirmText = "DELETE";
        private string _warningText;
        private string _confirmHeadingText;
        private string _confirmText;
        private string _newsLetterHeadingText;
        private string _subscribeToNewsletterText;
        private string _removeAccountText;
        /// <summary>
        /// A public field, not a property, so changes raise no notification; it decides whether
        /// preference changes are sent to the server.
        /// </summary>
        public bool PreferencesLoaded;
        private bool _subscribeToNewsLetter;
        private string _userInput;
        
        [MvxInject] public IAccountService AccountService { get; set; }
        [MvxInject] public IPushNotificationsService PushNotificationsService { get; set; }
        [MvxInject] public INotificationPreferencesService NotificationPreferencesService { get; set; }
        
        /// <summary>
        /// Holds the latest load or preference-update task; each newsletter toggle replaces it.
        /// </summary>
        public MvxNotifyTask UpdateSubscribeToNewsLetterNotifier { get; set; }

        public RemoveProfileViewModel()
        {
            PromptConfirmationCommand = new MvxAsyncCommand(PromptConfirmation);
            RemoveProfileCommand = new MvxAsyncCommand(RemoveAccount);

            TrackId = TrackView.ProfielVerwijderen;

            SetTranslations();
        }

        public override void ViewCreated()
        {
            SetIsBusy();
            base.ViewCreated();
        }
 
        public override void ViewAppeared()
        {
            // Reset on every appearance, so toggles made while preferences reload stay local until
            // the load finishes.
            SetIsBusy();
            UpdateSubscribeToNewsLetterNotifier = MvxNotifyTask.Create(LoadSettings);
            base.ViewAppeared();
        }

        private void SetIsBusy()
        {
            PreferencesLoaded = false;
            IsBusy = true;
        }

        public IMvxAsyncCommand PromptConfirmationCommand { get; private set; }

        public IMvxAsyncCommand RemoveProfileCommand { get; private set; }

        public async Task LoadSettings()
        {
            TrackViewCommand.Execute();
            await LoadNotificationPreferences().ConfigureAwait(false);
        }

        public string WarningText
        {
            get => _warningText;
            set => SetProperty(ref _warningText, value);
        }

        public string ConfirmHeadingText
        {
            get => _confirmHeadingText;
            set => SetProperty(ref _confirmHeadingText, value);
        }

        public string ConfirmText
        {
            get => _confirmText;
            set => SetProperty(ref _confirmText, value);
        }

        public string NewsLetterHeadingText
        {
            get => _newsLetterHeadingText;
            set => SetProperty(ref _newsLetterHeadingText, value);
        }

        public string SubscribeToNewsletterText
        {
            get => _subscribeToNewsletterText;
            set => SetProperty(ref _subscribeToNewsletterText, value);
        }

        public string RemoveAccountText
        {
            get => _removeAccountText;
            set => SetProperty(ref _removeAccountText, value);
        }

        private async Task LoadNotificationPreferences()
        {
            try
            {
                var values = await NotificationPreferencesService.GetMemberPreferences().ConfigureAwait(false);
                // Assigned while PreferencesLoaded is still false, so this takes the local-only
                // path and does not send the loaded value back to the server; the flag is set only
                // afterwards.
                SubscribeToNewsLetter = NotificationPreferencesService.GetMemberPreferenceEnabled(values, Preferences.ReceiveRalbeNiaEmailNewsletter);
                PreferencesLoaded = true;
            }
            catch (Exception ex)
            {
                // On failure PreferencesLoaded stays false, so toggles on this appearance never
                // reach the server.
                LogManager.Error(ex);
            }
        }

        public bool SubscribeToNewsLetter
        {
            get => _subscribeToNewsLetter;
            set
            {
                // The setter does not write the field itself; the callback does when the task
                // runs. Example: once preferences have loaded, setting true sends an update and
                // the callback stores the server's Enabled value, or false if the call throws.
                UpdateSubscribeToNewsLetterNotifier = CreatePreferenceUpdateNotifier(Preferences.ReceiveRalbeNiaEmailNewsletter, value, _subscribeToNewsLetter, "SubscribeToNewsLetter", (enabled) => _subscribeToNewsLetter = enabled);
                RaisePropertyChanged(() => UpdateSubscribeToNewsLetterNotifier);
            }
        }
        public string UserInput
        {
            get => _userInput;
            set
            {
                SetProperty(ref _userInput, value);
                // ButtonEnabled is derived from this input, so its change is raised here as well.
                RaisePropertyChanged(() => ButtonEnabled);
            }
        }

        private MvxNotifyTask CreateEmptyUpdateNotifier(bool value, string nameOfPropertyToUpdate, Action<bool> preferenceCallback) =>
            MvxNotifyTask.Create(async () =>
            {
                preferenceCallback.Invoke(value);
                await RaisePropertyChanged(nameOfPropertyToUpdate).ConfigureAwait(false);
            });
        private MvxNotifyTask CreatePreferenceUpdateNotifier(Preferences pref, bool value, bool originalValue, string nameOfPropertyToUpdate, Action<bool> preferenceCallback)
        {
            if (!PreferencesLoaded)
            {
                return CreateEmptyUpdateNotifier(value, nameOfPropertyToUpdate, preferenceCallback);
            }
            return MvxNotifyTask.Create(() => UpdateMemberPreference(pref, value, nameOfPropertyToUpdate, preferenceCallback));
        }

        private async Task UpdateMemberPreference(Preferences preference, bool enabled, string nameOfPropertyToUpdate, Action<bool> preferenceCallback)
        {
            try
            {
                // The nested try makes the finally raise the property change after success and
                // after a revert, so bindings show the value actually stored.
                try
                {
                    var result = await NotificationPreferencesService.UpdateMemberPreference(new MemberPreference { PreferenceId = preference, Enabled = enabled })
                        .ConfigureAwait(false);
                    preferenceCallback.Invoke(result.Enabled);
                }
                catch (Exception ex)
                {
                    // Revert back when server was not updated
                    preferenceCallback.Invoke(!enabled);
                    LogManager.Error(ex);
                }
            }
            finally
            {
                await RaisePropertyChanged(nameOfPropertyToUpdate).ConfigureAwait(false);
            }
        }

        public bool ButtonEnabled
        {
            // Null input gives false, because Equals on the constant with null returns false.
            get => DeleteConfirmText.Equals(_userInput);
        }

        private async Task PromptConfirmation()
        {
            // Repeats the button's check, so running the command with non-matching input does
            // nothing.
            if (DeleteConfirmText.Equals(_userInput))
            {
                Mvx.IoCProvider.Resolve<IUserInteraction>().Confirm(
                    "Account verwijderen?",
                    () => RemoveProfileCommand.Execute(),
                    okButton: "Ja, verwijder",
                    cancelButton: "Annuleren");
            }
        }
        
        private async Task RemoveAccount()
        {
            try
            {
                // Navigation happens only after ResetProfile succeeds; a failure is logged and the
                // screen stays open.
                await AccountService.ResetProfile().ConfigureAwait(false);
                await NavigationService.Navigate<IntroductionViewModel>().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, ex.Message);
            }
        }

        private void SetTranslations()
        {
            Title = "Account verwijderen";
            // TrackId was already set to the same value in the constructor just before this call.
            TrackId = TrackView.ProfielVerwijderen;
            
            WarningText = "Let op! Het verwijderen van je account kan niet ongedaan worden gemaakt.";
            ConfirmHeadingText = "BEVESTIGEN";
            ConfirmText = "Typ hieronder 'DELETE' om je account definitief te kunnen verwijderen.";
            NewsLetterHeadingText = "NIEUWSBRIEF";
            SubscribeToNewsletterText = "Ik wil de Greenpark.example nieuwsbrief wel blijven ontvangen";
            RemoveAccountText = "Account verwijderen";
        }
    }
}
