/*
 * Collects and checks a new password during registration, then registers the member, stores the
 * session, optionally turns on the newsletter preference, logs in and opens the main screen.
 * Prepare receives the membership number, card number, e-mail address and subscription state from
 * the previous step and must run before the submit command, since Submit reads those fields. The
 * constructor wires the bound commands that toggle masking, reset field colours to blue and flip
 * the newsletter choice. Submit turns fields red on a validation or registration failure, and the
 * reset commands are how the view turns them blue again.
 */
using Acr.UserDialogs;
using MideNex.Core.Interfaces;
using MideNex.Core.Services;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MideNex.Helpers;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models;
using MideNex.Shared.Validators;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.Account
{
    /// <summary>
    /// MvvmCross hands the RegistrationParameter to Prepare before the view model is initialized.
    /// </summary>
    public class ChoosePasswordViewModel : BaseAccountViewModel, IMvxViewModel<RegistrationParameter>
    {
        /// <summary>
        /// The four fields below are filled only by Prepare and read by Submit.
        /// </summary>
        private string _membershipNumber;

        private string _cardNumber;

        private string _emailAddress;

        private bool _isAlreadySubscribedToNewsletter;

        /// <summary>
        /// Both password fields start masked; the toggle commands flip these flags.
        /// </summary>
        private bool _hidePassword = true;

        private bool _hideRepeatPassword = true;

        private string _password;

        private string _repeatPassword;

        private bool _subscribeToNewsletter;

        private string _subscribeToNewsletterText;

        private string _passwordHintText;

        private string _passwordRepeatHintText;

        /// <summary>
        /// Blue is the normal state and red marks a failed submit; the reset commands restore blue.
        /// </summary>
        private System.Drawing.Color _passwordTextColor;

        private System.Drawing.Color _repeatPasswordTextColor;

        private MvvmCross.Commands.IMvxCommand _resetPasswordColorCommand;

        private MvvmCross.Commands.IMvxCommand _resetRepeatPasswordColorCommand;

        private MvvmCross.Commands.MvxCommand _togglePasswordVisibility;

        private MvvmCross.Commands.MvxCommand _toggleRepeatPasswordVisibility;

        private MvvmCross.Commands.MvxCommand _toggleSubscribeToNewsletter;

        /// <summary>
        /// Filled by MvvmCross property injection after construction, so it must not be used in the
        /// constructor; only Submit calls it.
        /// </summary>
        [MvvmCross.IoC.MvxInjectAttribute]
        public IAccountService AccountService
        {
            get;
            set;
        }

        public ChoosePasswordViewModel() : base()
        {
            Heading = "Kies een wachtwoord";
            TrackId = MideNex.Shared.TrackView.Registreer;
            SubmitButtonText = "Registreren";
            _passwordHintText = "Wachtwoord";
            _passwordRepeatHintText = "Herhaal wachtwoord";
            SubscribeToNewsletterText = "Clubhuis.example nieuwsbrief ontvangen?";

            _resetPasswordColorCommand = new MvvmCross.Commands.MvxCommand(() => PasswordTextColor = Colors.PrimaryBlue);
            // Running the reset command at once gives the field a real starting colour instead of
            // default(Color) before the view first binds.
            ResetPasswordColorCommand.Execute();

            _togglePasswordVisibility = new MvvmCross.Commands.MvxCommand(() => HidePassword = !HidePassword);
            _toggleSubscribeToNewsletter = new MvvmCross.Commands.MvxCommand(() => SubscribeToNewsletter = !SubscribeToNewsletter);

            _resetRepeatPasswordColorCommand = new MvvmCross.Commands.MvxCommand(() => RepeatPasswordTextColor = Colors.PrimaryBlue);
            ResetRepeatPasswordColorCommand.Execute();

            _toggleRepeatPasswordVisibility = new MvvmCross.Commands.MvxCommand(() => HideRepeatPassword = !HideRepeatPassword);

            // Concurrent executions are disabled, so the command cannot start again while an
            // earlier Submit is still awaiting.
            _submitCommand = new MvvmCross.Commands.MvxAsyncCommand(async () => await Submit(), null, false);
        }

        /// <summary>
        /// Validates first and shows at most one alert, then registers. For example, "abc" fails
        /// the syntax check and gets the syntax alert; "abcdef1" with a repeat of "abcdef2" passes
        /// syntax but turns both fields red with the mismatch alert.
        /// </summary>
        private async Task Submit()
        {
            bool isPasswordValid = true;
            string alertMessage = null;
            string alertTitle = null;

            // Only Password gets the syntax check. RepeatPassword only has to equal it, so a
            // matching repeat is valid as well.
            if (!IsPasswordValid())
            {
                PasswordTextColor = Colors.PrimaryRed;
                isPasswordValid = false;

                alertTitle = "Dit wachtwoord is niet geldig\u200B";
                alertMessage = "Het wachtwoord dient tenminste 6 karakters lang te zijn en tenminste één cijfer of een speciaal teken (?!@#$%^&) te bevatten.";
            }

            // The mismatch check runs only after syntax passed, so the syntax alert takes
            // priority. string.Equals here is ordinal and case-sensitive.
            if (isPasswordValid && !Password.Equals(RepeatPassword))
            {
                PasswordTextColor = Colors.PrimaryRed;
                RepeatPasswordTextColor = Colors.PrimaryRed;
                isPasswordValid = false;

                if (string.IsNullOrEmpty(alertMessage))
                {
                    alertTitle = "De wachtwoorden komen niet overeen\u200B\u200B";
                    alertMessage = "Voer dezelfde wachtwoorden in.";
                }
            }

            // Returning here leaves the loading indicator off and makes no service call.
            if (!isPasswordValid)
            {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert(alertMessage, null, alertTitle, "OK");
                return;
            }

            ShowLoadingIndicator = true;

            try
            {
                // Only the card number from index 5 onward is sent. A card number shorter than
                // five characters makes Substring throw, which lands in the outer catch and shows
                // the generic error alert.
                var registerAsyncResponse = await AccountService.RegisterAsync(_membershipNumber, _cardNumber.Substring(5), _emailAddress, Password);
                // Token and member id go into settings before the preference call and the login
                // that follow.
                SettingsService.SessionToken = registerAsyncResponse.SessionToken;
                SettingsService.MemberId = registerAsyncResponse.Profile.MemberId;

                // The preference is sent only when the user ticked the box and was not subscribed
                // already. A failure there is logged and swallowed, so login and navigation still
                // go ahead.
                if (!IsAlreadySubscribedToNewsletter && SubscribeToNewsletter)
                {
                    try
                    {
                        var preferences = new List<MemberPreference>
                        {
                            new MemberPreference
                            {
                                PreferenceId = Preferences.ReceiveRalbeNiaEmailNewsletter,
                                Enabled = true
                            }
                        };
                        await AccountService.PutMemberPreferencesAsync(preferences);
                    }
                    catch (Exception e)
                    {
                        LogManager.Error(e, nameof(ChoosePasswordViewModel), nameof(Submit), "Occurrence 1");
                        // ignored
                    }
                }

                // An exception from the login or the navigation still reaches the outer catch and
                // shows the registration error alert.
                await MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IAccountManager>().Login(registerAsyncResponse.Profile.MemberGuid, registerAsyncResponse.SessionToken);
                ShowLoadingIndicator = false;
                // The bundle carries the ClosePresentationHint.CLEAR key with an empty value.
                await NavigationService.Navigate<MideNex.Core.ViewModels.MainViewModel>(new MvxBundle
                                                                                {
                                                                                    Data = {{Core.PresentationHints.ClosePresentationHint.CLEAR, string.Empty}}
                                                                                }).ConfigureAwait(false);
                
            }
            catch (Exception e)
            {
                LogManager.Error(e, nameof(ChoosePasswordViewModel), nameof(Submit), "Occurrence 2");

                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert("Het is door een onbekende fout op dit moment niet mogelijk te registreren. Probeer het later nog eens", () => {}, "Er is een fout opgetreden", "OK");

                // After any registration failure, both fields are marked red together.
                PasswordTextColor = Colors.PrimaryRed;
                RepeatPasswordTextColor = Colors.PrimaryRed;
            }
            finally
            {
                // Runs on every way out of the try, so the indicator never stays on after an
                // error.
                ShowLoadingIndicator = false;
            }
        }

        /// <summary>
        /// Copies the parameter into fields without checking it. It goes through the
        /// IsAlreadySubscribedToNewsletter property so that bound views are notified.
        /// </summary>
        public void Prepare(RegistrationParameter parameter)
        {
            _membershipNumber = parameter.MemberShipNumber;
            _cardNumber = parameter.CardNumber;
            _emailAddress = parameter.EmailAddress;
            IsAlreadySubscribedToNewsletter = parameter.IsAlreadySubscribedToNewsletter;
        }

        /// <summary>
        /// When true, Submit skips the preference call even if SubscribeToNewsletter is set.
        /// </summary>
        public bool IsAlreadySubscribedToNewsletter
        {
            get => _isAlreadySubscribedToNewsletter;
            set
            {
                _isAlreadySubscribedToNewsletter = value;
                RaisePropertyChanged(() => IsAlreadySubscribedToNewsletter);
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
            }
        }

        public string RepeatPassword
        {
            get => _repeatPassword;
            set
            {
                _repeatPassword = value;
                RaisePropertyChanged(() => RepeatPassword);
            }
        }

        public bool SubscribeToNewsletter
        {
            get => _subscribeToNewsletter;
            set
            {
                _subscribeToNewsletter = value;
                RaisePropertyChanged(() => SubscribeToNewsletter);
            }
        }

        public string SubscribeToNewsletterText
        {
            get => _subscribeToNewsletterText;
            set
            {
                _subscribeToNewsletterText = value;
                RaisePropertyChanged(() => SubscribeToNewsletterText);
            }
        }

        /// <summary>
        /// The hint texts are fixed in the constructor and never change, so they raise no
        /// notification.
        /// </summary>
        public string PasswordHintText => _passwordHintText;

        public string PasswordRepeatHintText => _passwordRepeatHintText;

        /// <summary>
        /// True means the entry is masked.
        /// </summary>
        public bool HidePassword
        {
            get => _hidePassword;
            set
            {
                _hidePassword = value;
                RaisePropertyChanged(() => HidePassword);
            }
        }

        public bool HideRepeatPassword
        {
            get => _hideRepeatPassword;
            set
            {
                _hideRepeatPassword = value;
                RaisePropertyChanged(() => HideRepeatPassword);
            }
        }

        public System.Drawing.Color PasswordTextColor
        {
            get => _passwordTextColor;
            set
            {
                _passwordTextColor = value;
                RaisePropertyChanged(() => PasswordTextColor);
            }
        }

        public System.Drawing.Color RepeatPasswordTextColor
        {
            get => _repeatPasswordTextColor;
            set
            {
                _repeatPasswordTextColor = value;
                RaisePropertyChanged(() => RepeatPasswordTextColor);
            }
        }

        public MvvmCross.Commands.IMvxCommand ResetPasswordColorCommand => _resetPasswordColorCommand;

        public MvvmCross.Commands.IMvxCommand ResetRepeatPasswordColorCommand => _resetRepeatPasswordColorCommand;

        public MvvmCross.Commands.IMvxCommand TogglePasswordVisibility => _togglePasswordVisibility;

        public MvvmCross.Commands.IMvxCommand ToggleRepeatPasswordVisibility => _toggleRepeatPasswordVisibility;

        public MvvmCross.Commands.IMvxCommand ToggleSubscribeToNewsletter => _toggleSubscribeToNewsletter;

        /// <summary>
        /// The rule itself is in PasswordSyntaxValidator; the alert text in Submit describes it to
        /// the user.
        /// </summary>
        private bool IsPasswordValid()
        {
            return PasswordSyntaxValidator.IsPasswordSyntaxValid(Password);
        }

        private bool IsRepeatPasswordValid()
        {
            return PasswordSyntaxValidator.IsPasswordSyntaxValid(RepeatPassword);
        }
    }
}
