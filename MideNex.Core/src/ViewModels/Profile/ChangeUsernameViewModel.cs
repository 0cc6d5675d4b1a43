/*
 * Screen model for changing the account's e-mail address (username), with all labels and messages
 * in Dutch. The constructor sets the texts and builds the commands, running the two reset commands
 * once so both fields start in PrimaryBlue. SubmitCommand runs Submit, which checks only the
 * e-mail syntax on the client, marking the field red and alerting on failure. Otherwise it calls
 * AccountService with the current password and the new address, and reports success or the kind of
 * failure through UserInteraction. The screen closes only from the success alert's callback.
 */
namespace MideNex.ViewModels.Profile
{
    using System.Drawing;
    using System.Threading.Tasks;
    using MideNex.Core.Interfaces;
    using MideNex.Shared;
    using MideNex.Shared.Exceptions.Account;
    using MideNex.Shared.Extensions;
    using MideNex.Shared.Interfaces.Services;
    using MideNex.Shared.Validators;
    using MvvmCross.Base;
    using MvvmCross.Commands;
    using MvvmCross.IoC;
    using MvvmCross.ViewModels;

    /// <summary>
    /// Implements IMvxViewModel&lt;int&gt; so navigation can hand it a member id through Prepare.
    /// ShowLoadingIndicator, Title, TrackId, LogManager and NavigationService are not declared here
    /// and come from the base class chain.
    /// </summary>
    public class ChangeUsernameViewModel : BaseLoadingViewModel, IMvxViewModel<int>
    {
        #region private properties
        private int _memberId;
        private string _usernameTextLabel;
        private string _usernameHintText;
        private string _username;

        private string _passwordTextLabel;
        private string _passwordHintText;
        private string _passWord;

        private bool _isValid;

        private bool _showPassword;

        private Color _usernameTextColor;
        private Color _passwordTextColor;

        private IMvxCommand _resetUsernameColorCommand;
        private IMvxCommand _resetPasswordColorCommand;
        private IMvxCommand _emailAddressInfoCommand;

        private IMvxCommand _togglePasswordVisibility;
        private IMvxCommand _submitCommand;
        #endregion private properties

        #region Services
        /// <summary>
        /// Filled by MvvmCross property injection after construction, so these services are not yet
        /// set while the constructor body runs.
        /// </summary>
        [MvxInject]
        public IAccountService AccountService { get; set; }

        [MvxInject]
        public IUserInteraction UserInteraction { get; set; }

        #endregion

        public ChangeUsernameViewModel()
        {
            this.Title = "E-mailadres wijzigen";
            TrackId = TrackView.ProfielAanpassen;

            _usernameTextLabel = "E-mailadres";
            _usernameHintText = "Nieuw e-mailadres";

            _passwordTextLabel = "Huidig wachtwoord";
            _passwordHintText = "Huidig wachtwoord";

            _resetUsernameColorCommand = new MvxCommand(() => this.UsernameTextColor = Colors.PrimaryBlue);
            ResetUsernameColorCommand.Execute();

            _resetPasswordColorCommand = new MvxCommand(() => this.PasswordTextColor = Colors.PrimaryBlue);
            ResetPasswordColorCommand.Execute();

            _togglePasswordVisibility = new MvxCommand(() => this.ShowPassword = !this.ShowPassword);

            // Resolves the alert service from the IoC container when the command runs, independent
            // of the injected UserInteraction property; the alert has no callback.
            _emailAddressInfoCommand = new MvxCommand(() => MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert("Vul hier een nieuw e-mailadres om deze te wijzigen.", null, "E-mailadres", "OK"));

            // The async lambda becomes an async-void delegate; Submit catches the service call's
            // errors itself, so those failures surface as alerts rather than escaping the command.
            _submitCommand = new MvxCommand(async () => await this.Submit().ConfigureAwait(false));
        }

        private async Task Submit()
        {
            bool isValid = true;
            string message = null;
            string title = null;

            // Only the e-mail is validated here; a wrong password is left to AccountService, whose
            // InvalidOldPasswordException is handled below.
            if (!IsEmailAddressValid())
            {
                UsernameTextColor = Colors.PrimaryRed;
                isValid = false;
                title = "Je hebt een ongeldig of niet bestaand e-mailadres ingevoerd\u200B";
                message = "Voer een geldig e-mailadres in.";
            }

            if (!isValid)
            {
                UserInteraction.Alert(message, null, title, "OK");
                return;
            }

            try
            {
                // The indicator is cleared on the success path and in both catch blocks, so a
                // failing service call does not leave it showing.
                ShowLoadingIndicator = true;
                await this.AccountService.ChangeUsernameAsync(this.PassWord, this.Username).ConfigureAwait(false);
                ShowLoadingIndicator = false;

                // The screen closes only when the user dismisses this success alert; the error
                // alerts pass empty callbacks and leave the form open for another try.
                UserInteraction.Alert("Er is een e-mail verstuurd naar het nieuwe e-mailadres. Bevestig via de link in de e-mail. Let op, deze wijziging geldt voor zowel deze app, als voor MideNex", async () =>
                {
                    await NavigationService.Close(this);
                },
                    "Verzoek tot e-mailadres wijzigen verstuurd", "OK");

            }
            catch (InvalidOldPasswordException invalidOldPasswordException)
            {
                // The wrong-password case is caught before the general Exception handler so it
                // gets its own message; both log under the submit command's name with a distinct
                // occurrence tag.
                LogManager.Error(invalidOldPasswordException, nameof(ChangeUsernameViewModel), nameof(_submitCommand), "Occurrence 1");
                ShowLoadingIndicator = false;
                UserInteraction.Alert("Voer je wachtwoord in en probeer het nog een keer.", () => { }, "Het ingevulde wachtwoord is niet correct\u200B", "OK");
            }
            catch (System.Exception e)
            {
                LogManager.Error(e, nameof(ChangeUsernameViewModel), nameof(_submitCommand), "Occurrence 2");
                ShowLoadingIndicator = false;
                UserInteraction.Alert("Het is door een onbekende fout op dit moment niet mogelijk om je gebruikersnaam te wijzigen. Probeer het later nog eens", () => { }, "Er is een fout opgetreden", "OK");
            }
        }

        public void Prepare(int memberId)
        {
            _memberId = memberId;
        }

        #region Properties

        public string UsernameTextLabel
        {
            get => _usernameTextLabel;
        }
        public string UsernameHintText
        {
            get => _usernameHintText;
        }
        public string Username
        {
            get => _username;
            set => SetProperty(ref _username, value);
        }

        public string PasswordTextLabel
        {
            get => _passwordTextLabel;
        }
        public string PasswordHintText
        {
            get => _passwordHintText;
        }
        public string PassWord
        {
            get => _passWord;
            set => SetProperty(ref _passWord, value);
        }

        public string SubmitButtonText
        {
            get => "Opslaan";
        }

        public bool IsValid
        {
            get => _isValid;
            set
            {
                this.SetProperty(ref _isValid, value);
                RaisePropertyChanged(() => IsValid);
            }
        }

        /// <summary>
        /// Unlike Username, this setter raises PropertyChanged on every assignment, even with an
        /// unchanged value; TogglePasswordVisibility flips it.
        /// </summary>
        public bool ShowPassword
        {
            get => _showPassword;
            set
            {
                _showPassword = value;
                RaisePropertyChanged(() => ShowPassword);
            }
        }


        /// <summary>
        /// Set to PrimaryRed by Submit on an invalid address and back to PrimaryBlue by
        /// ResetUsernameColorCommand.
        /// </summary>
        public Color UsernameTextColor
        {
            get => _usernameTextColor;
            set
            {
                _usernameTextColor = value;
                RaisePropertyChanged(() => UsernameTextColor);
            }
        }

        public Color PasswordTextColor
        {
            get => _passwordTextColor;
            set
            {
                _passwordTextColor = value;
                RaisePropertyChanged(() => PasswordTextColor);
            }
        }

        public IMvxCommand ResetUsernameColorCommand
        {
            get => _resetUsernameColorCommand;
        }
        public IMvxCommand ResetPasswordColorCommand
        {
            get => _resetPasswordColorCommand;
        }

        public IMvxCommand EmailAddressInfoCommand
        {
            get => _emailAddressInfoCommand;
        }

        public IMvxCommand TogglePasswordVisibility
        {
            get => _togglePasswordVisibility;
        }

        public IMvxCommand SubmitCommand
        {
            get => _submitCommand;
        }
        #endregion Properties



        #region Validation
        /// <summary>
        /// Used by Submit before any service call; a false result stops the submission.
        /// </summary>
        private bool IsEmailAddressValid()
        {
            return EmailValidator.IsEmailValid(Username);
        }

        private bool IsPassWordValid()
        {
            return PasswordSyntaxValidator.IsPasswordSyntaxValid(PassWord);
        }
        #endregion validation
    }
}
