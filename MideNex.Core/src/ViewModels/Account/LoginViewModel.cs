/*
 * Drives the login screen. EmailAddress and Password are bound from the view, and the submit
 * command is enabled only while both are non-empty and no login is running. Submit checks
 * connectivity and validates both fields, marking invalid ones red. It then calls
 * AccountManager.AuthenticateAndLogin and on success navigates to MainViewModel with a clear hint
 * in the bundle. An outdated app, wrong credentials and any other exception each get their own
 * alert. The field setters and the finally block raise CanExecuteChanged, so the button state
 * follows the fields and the loading flag.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using MideNex.Core.Interfaces;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Validators;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex.ViewModels.Account
{
    public class LoginViewModel : BaseAccountViewModel
    {

        #region Fields

        private string _forgotPasswordButtonText;

        private string _emailHintText;
        private string _passwordHintText;
        
        private string _emailAddress;
        private string _password;
        private bool _hidePassword;

        private Color _emailAddressTextColor;
        private Color _passwordTextColor;

        private IMvxCommand _resetPasswordColorCommand;
        private IMvxCommand _resetEmailAddressColorCommand;

        private MvxCommand _emailAddressInfoCommand;
        private MvxCommand _togglePasswordVisibility;

        private MvxAsyncCommand _forgotPasswordCommand;

        #endregion

        #region Constructors

        public LoginViewModel()
        {
            TrackId = TrackView.Login;

            Heading = "Inloggen";
            SubmitButtonText = "Inloggen";
            ForgotPasswordButtonText = "Wachtwoord vergeten?";
            _emailHintText = "E-mailadres";
            _passwordHintText = "Wachtwoord";
            
            // Each reset command runs once right after creation so both fields start blue; the
            // same commands are exposed for the view to call later.
            _resetEmailAddressColorCommand = new MvxCommand(() => { EmailAddressTextColor = Colors.PrimaryBlue; });
            ResetEmailAddressColorCommand.Execute();
            
            _resetPasswordColorCommand = new MvxCommand(() => { PasswordTextColor = Colors.PrimaryBlue; });
            ResetPasswordColorCommand.Execute();

            // The password starts masked; TogglePasswordVisibility flips this flag.
            HidePassword = true;
            _togglePasswordVisibility = new MvxCommand(() => { HidePassword = !HidePassword; });

            _emailAddressInfoCommand = new MvxCommand(() => MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                                                               .Alert("Vul hier het e-mailadres in die je bij registratie hebt opgegeven", null,
                                             "E-mailadres", "OK"));

            // The predicate is CanExecuteLogin, which is why EmailAddress, Password and the
            // finally block call RaiseCanExecuteChanged.
            _submitCommand = new MvxAsyncCommand(Submit, () => { return CanExecuteLogin; });
            _forgotPasswordCommand = new MvxAsyncCommand(ForgotPassword);
        }
        #endregion

        #region Commands

        private async Task ForgotPassword()
        {
            // ConfigureAwait(false) means code after the await may not run on the UI thread;
            // nothing follows it here.
            await NavigationService.Navigate<ForgotPasswordViewModel>().ConfigureAwait(false);
        }
        private async Task Submit()
        {

            // Offline is checked first, so no field colours change and no request is attempted
            // without a connection.
            if (!Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
            {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert("Het lijkt erop dat je momenteel niet online bent. Controleer de verbinding.", null,
                                   "Inloggen niet gelukt\u200B", "OK");
                return;
            }

            var validated = true;
            
            // Colours are reset before validating, so a field left red by an earlier attempt turns
            // blue once it has been fixed.
            EmailAddressTextColor = Colors.PrimaryBlue;
            PasswordTextColor = Colors.PrimaryBlue;
            
            // err and msg are passed as the third and first Alert arguments when validation fails.
            string err = null;
            string msg = null;

            if (!IsEmailAddressValid())
            {
                EmailAddressTextColor = Colors.PrimaryRed;
                validated = false;
                err = "Je hebt een ongeldig of niet bestaand e-mailadres ingevoerd\u200B";
                msg = "Voer het e-mailadres in waarmee je je geregistreerd hebt.";
            }

            if (!IsPasswordValid())
            {
                PasswordTextColor = Colors.PrimaryRed;
                validated = false;
                // The email message wins when both checks fail. With an invalid address and an
                // empty password, both fields turn red, but only the email text is shown because
                // msg is already set.
                if (String.IsNullOrEmpty(msg))
                {
                    err = "Je hebt geen wachtwoord ingevoerd";
                    msg = "Voer je laatst gekozen wachtwoord in.";   
                }
            }

            if (!validated)
            {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                   .Alert(msg, null, err,
                                          "OK");
                return;
            }

            try
            {
                // While this is true, CanExecuteLogin returns false.
                ShowLoadingIndicator = true;
                await AccountManager.AuthenticateAndLogin(EmailAddress, Password);
                ShowLoadingIndicator = false;
                // The bundle passes the ClosePresentationHint.CLEAR key with an empty string as
                // its value.
                await NavigationService.Navigate<Core.ViewModels.MainViewModel>(new MvxBundle
                                                                                {
                                                                                    Data = {{Core.PresentationHints.ClosePresentationHint.CLEAR, string.Empty}}
                                                                                }).ConfigureAwait(false);
            }
            catch (AppOutOfDateException)
            {
                // An outdated app gets an update prompt; the field colours stay blue because the
                // credentials were not rejected.
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                   .Alert("Deze versie van de app wordt niet meer ondersteund.", null,
                                          "Werk de app bij", "OK");
            }
            catch (InvalidUsernameOrPasswordException)
            {
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                   .Alert("Controleer je gebruikersnaam en wachtwoord en probeer het nog een keer.", null,
                                          "Dit is geen geldige combinatie\u200B", "OK");

                // Both fields turn red because the exception does not say which one was wrong.
                EmailAddressTextColor = Colors.PrimaryRed;
                PasswordTextColor = Colors.PrimaryRed;
            }
            catch (Exception ex)
            {
                // Unexpected errors show a generic alert and are logged; the exception is not
                // rethrown.
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert("Het is niet gelukt om in te loggen. Probeer het nogmaals.", null, "Inloggen niet gelukt\u200B", "OK");
                LogManager.Error(ex, nameof(LoginViewModel), nameof(Submit));
            } finally
            {
                // Runs on every outcome of the try, including success, so the spinner is cleared
                // and the button is re-evaluated.
                ShowLoadingIndicator = false;
                SubmitCommand.RaiseCanExecuteChanged();
            }

        }

        public bool CanExecuteLogin
        {
            get { return !string.IsNullOrEmpty(EmailAddress) && !string.IsNullOrEmpty(Password) && !ShowLoadingIndicator; }
        }
        #endregion

        #region Properties
        public string ForgotPasswordButtonText
        {
            get { return _forgotPasswordButtonText; }
            set
            {
                _forgotPasswordButtonText = value;
                RaisePropertyChanged(() => ForgotPasswordButtonText);
            }
        }

        public string EmailHintText => _emailHintText;

        public string PasswordHintText => _passwordHintText;

        /// <summary>
        /// Each change updates the bindings and re-evaluates the submit command's can-execute
        /// state.
        /// </summary>
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                _emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Same pattern as EmailAddress: an empty value disables submit through CanExecuteLogin.
        /// </summary>
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                RaisePropertyChanged(() => Password);
                SubmitCommand.RaiseCanExecuteChanged();
            }
        }
        
        /// <summary>
        /// Bound by the view to mask the password input; set to true in the constructor.
        /// </summary>
        public bool HidePassword
        {
            get { return _hidePassword; }
            set
            {
                _hidePassword = value;
                RaisePropertyChanged(() => HidePassword);
            }
        }

        public Color EmailAddressTextColor
        {
            get { return _emailAddressTextColor; }
            set
            {
                _emailAddressTextColor = value;
                RaisePropertyChanged(() => EmailAddressTextColor);
            }
        }

        public Color PasswordTextColor
        {
            get { return _passwordTextColor; }
            set
            {
                _passwordTextColor = value;
                RaisePropertyChanged(() => PasswordTextColor);
            }
        }


        public IMvxCommand ResetPasswordColorCommand => _resetPasswordColorCommand;

        public IMvxCommand ResetEmailAddressColorCommand => _resetEmailAddressColorCommand;

        public IMvxCommand EmailAddressInfoCommand => _emailAddressInfoCommand;

        public IMvxCommand TogglePasswordVisibility => _togglePasswordVisibility;

        public IMvxAsyncCommand ForgotPasswordCommand => _forgotPasswordCommand;

        #endregion

        #region Validation

        /// <summary>
        /// CanExecuteLogin only checks that the address is non-empty, so a filled but malformed
        /// address still reaches Submit and is rejected here.
        /// </summary>
        private bool IsEmailAddressValid()
        {
            return (EmailValidator.IsEmailValid(EmailAddress));
        }

        /// <summary>
        /// Applies the same non-empty rule that CanExecuteLogin uses for Password.
        /// </summary>
        private bool IsPasswordValid()
        {
            return !string.IsNullOrEmpty(Password);
        }

        #endregion

    }
}
