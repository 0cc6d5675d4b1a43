/*
 * Drives the forgot-password screen. The user types an address into EmailAddress, and the submit
 * command checks it with EmailValidator, calls AccountService.ForgotPasswordAsync and reports the
 * outcome in an alert. An invalid address turns the field red until ResetEmailAddressColorCommand
 * sets it back to blue. ShowLoadingIndicator is true while the service call runs; the success path
 * and both catch blocks clear it again. The confirmation alert closes this view model, and a
 * separate command navigates to the login screen.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using MideNex.Core.Interfaces;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Exceptions;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Validators;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;

namespace MideNex.ViewModels.Account
{
    public class ForgotPasswordViewModel : BaseAccountViewModel
    {

        /// <summary>
        /// Set by MvvmCross property injection rather than through the constructor; it is only read
        /// when the submit command runs.
        /// </summary>
        [MvxInject]
        public IAccountService AccountService { get; set; }

        #region Fields

        private string _emailAddress;
        private string _emailHintText;
        private Color _emailAddressTextColor;

        private MvxCommand _emailAddressInfoCommand;
        private IMvxCommand _resetEmailAddressColorCommand;

        #endregion

        #region Constructors

        public ForgotPasswordViewModel()
        {
            Heading = "Wachtwoord vergeten";
            SubmitButtonText = "Versturen";
            _emailHintText = "E-mailadres";

            // The field starts in neutral blue; the submit command switches it to red when the
            // address is rejected.
            EmailAddressTextColor = Colors.PrimaryBlue;

            // Resolves IUserInteraction from the IoC container on each execution and shows a help
            // alert with no callback.
            _emailAddressInfoCommand = new MvxCommand(() => MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert("Vul hier het e-mailadres in die je bij registratie hebt opgegeven, wij sturen een e-mail met activatielink naar dit adres", null, "E-mailadres", "OK"));
            NavigateToLoginCommand = new MvxAsyncCommand(NavigateToLogin);
            _resetEmailAddressColorCommand = new MvxCommand(() => { EmailAddressTextColor = Colors.PrimaryBlue; });

            // Assigned to the base class's submit command field with no can-execute predicate, so
            // it can run even with an empty address and relies on IsEmailAddressValid instead.
            _submitCommand = new MvxAsyncCommand(async () =>
            {
                // Validation happens before the loading indicator is shown, so an invalid address
                // returns without calling the service.
                if (!IsEmailAddressValid())
                {
                    EmailAddressTextColor = Colors.PrimaryRed;
                    MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                       .Alert("Voer het e-mailadres in waarmee je je geregistreerd hebt", null,
                                              "Je hebt een ongeldig of niet bestaand e-mailadres ingevoerd\u200B", "OK");
                    return;
                }

                try
                {
                    ShowLoadingIndicator = true;

                    // If this throws, ShowLoadingIndicator stays true until one of the catch
                    // blocks clears it.
                    await AccountService.ForgotPasswordAsync(EmailAddress);

                    ShowLoadingIndicator = false;

                    // The callback closes this view model through NavigationService once the alert
                    // hands control back to it.
                    MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                       .Alert("Indien je e-mailadres bij ons bekend is, is er een e-mail verstuurd met een link waarmee je je wachtwoord kunt herstellen.", async () =>
                                       {
                                           await NavigationService.Close(this);
                                       }, "Wachtwoord vergeten", "OK");
                }
                catch (UnknownEmailException ex)
                {
                    // An unknown address gets the same message and close behaviour as a success,
                    // so the screen looks the same whether or not the address is registered.
                    LogManager.Error(ex, nameof(ForgotPasswordViewModel), nameof(_submitCommand), "Occurrence 1");

                    MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                       .Alert("Indien je e-mailadres bij ons bekend is, is er een e-mail verstuurd met een link waarmee je je wachtwoord kunt herstellen.", async () =>
                                       {
                                           await NavigationService.Close(this);
                                       }, "Wachtwoord vergeten", "OK");
                    ShowLoadingIndicator = false;
                }
                catch (Exception ex)
                {
                    // Any other failure keeps the screen open: the alert's callback is empty and
                    // EmailAddress keeps the typed value for another try.
                    LogManager.Error(ex, nameof(ForgotPasswordViewModel), nameof(_submitCommand), "Occurrence 1");

                    MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                       .Alert("Het is door een onbekende fout op dit moment niet mogelijk om je wachtwoord aan te passen. Probeer het later nog eens", async () =>  {},"Er is een fout opgetreden", "OK");
                    ShowLoadingIndicator = false;
                }
            });
        }

        #endregion

        #region Methods

        /// <summary>
        /// Opens the login screen as a new navigation instead of closing this one.
        /// </summary>
        private async Task NavigateToLogin()
        {
            await NavigationService.Navigate<LoginViewModel>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Raises only a property change; no can-execute refresh is needed because the submit
        /// command here has no predicate.
        /// </summary>
        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                _emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);
            }
        }

        public string EmailHintText => _emailHintText;

        public Color EmailAddressTextColor
        {
            get { return _emailAddressTextColor; }
            set
            {
                _emailAddressTextColor = value;
                RaisePropertyChanged(() => EmailAddressTextColor);
            }
        }

        public IMvxCommand EmailAddressInfoCommand => _emailAddressInfoCommand;

        public IMvxCommand ResetEmailAddressColorCommand => _resetEmailAddressColorCommand;

        public IMvxAsyncCommand NavigateToLoginCommand { get; }

        #endregion

        #region Validation

        /// <summary>
        /// Delegates entirely to EmailValidator, which decides what counts as valid, including
        /// null.
        /// </summary>
        private bool IsEmailAddressValid()
        {
            return (EmailValidator.IsEmailValid(EmailAddress));
        }
        #endregion

    }
}
