/*
 * Drives the first registration step. Submit checks the membership number, the barcode and the
 * e-mail locally, marks each failed field red and shows one alert. When all three pass, it asks
 * the account service whether the member exists and then navigates to ChoosePasswordViewModel with
 * a RegistrationParameter. Each service exception maps to its own alert: some mark no field, one
 * marks only the e-mail, and the rest mark all three through HandleSubmitException. AccountService
 * and UserInteraction arrive by property injection after construction, so the constructor only
 * builds commands, and those commands use the services only when run.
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
using Xamarin.Essentials;

namespace MideNex.ViewModels.Account
{

    /// <summary>
    /// View model for the first registration step; it checks membership number, barcode and e-mail
    /// with the service before the choose-password step.
    /// </summary>
    public class RegistrationViewModel : BaseAccountViewModel
    {

        /// <summary>
        /// Both are set by property injection after construction; the info commands only use
        /// UserInteraction when run.
        /// </summary>
        [MvxInject]
        public IAccountService AccountService { get; set; }

        /// <summary>
        /// Used by the info commands and the validation alert, while the alerts after a service
        /// call resolve IUserInteraction from the IoC container each time instead.
        /// </summary>
        [MvxInject]
        public Core.Interfaces.IUserInteraction UserInteraction { get; set; }

        #region Fields

        /// <summary>
        /// These hint texts are set once in the constructor and exposed only through read-only
        /// properties, so the view cannot change them.
        /// </summary>
        private string _barcodeHintText;
        private string _cynelixNumberHintText;
        private string _emailHintText;
        
        /// <summary>
        /// Null stands for no number; IsMembershipNumberValid rejects null before the validator
        /// runs, and Submit relies on that when it reads MembershipNumber.Value.
        /// </summary>
        private int? _membershipNumber;
        /// <summary>
        /// Set once in the constructor and readable only through CardNumberPrefix, so every join of
        /// prefix and typed digits uses the same value.
        /// </summary>
        private string _cardNumberPrefix;
        /// <summary>
        /// Holds only what the user typed after the prefix; for example, typed "12345678" is
        /// checked as the prefix plus those digits, 13 characters in all.
        /// </summary>
        private string _cardNumber;
        private string _emailAddress;

        /// <summary>
        /// Each colour is blue in the normal state and red after a failed check or a service
        /// rejection; the view binds to the matching property.
        /// </summary>
        private Color _membershipNumberTextColor;
        private Color _cardNumberTextColor;
        private Color _emailAddressTextColor;

        /// <summary>
        /// Each reset command sets one field's colour back to blue. Submit does not reset colours
        /// first, so a red field turns blue again only through its reset command.
        /// </summary>
        private IMvxCommand _resetMembershipNumberColorCommand;
        private IMvxCommand _resetCardNumberColorCommand;
        private IMvxCommand _resetEmailColorCommand;

        /// <summary>
        /// Each command shows a fixed explanatory alert for one field with a null callback, so
        /// closing it does nothing further.
        /// </summary>
        private MvxCommand _membershipNumberInfoCommand;
        private MvxCommand _cardNumberInfoCommand;
        private MvxCommand _emailInfoCommand;

        #endregion

        #region Constructors

        /// <summary>
        /// The injected properties are still null while this runs, so nothing here may call
        /// AccountService or UserInteraction directly.
        /// </summary>
        public RegistrationViewModel()
        {
            TrackId = TrackView.Registreer;
            
            Heading = "Account aanmaken";
            SubmitButtonText = "Verder";
            
            _cynelixNumberHintText = "CYNELIX-nummer";
            _barcodeHintText = " Barcode";
            // Fixed barcode start; the user types only the rest, and this prefix is added before
            // checking and sending.
            _cardNumberPrefix = "26281";
            _emailHintText = "E-mailadres";

            _resetMembershipNumberColorCommand = new MvxCommand(() => { MembershipNumberTextColor = Colors.PrimaryBlue; });
            // Each reset command runs once here so all fields start in the normal colour.
            ResetMembershipNumberColorCommand.Execute();

            _resetCardNumberColorCommand = new MvxCommand(() => { CardNumberTextColor = Colors.PrimaryBlue; });
            ResetCardNumberColorCommand.Execute();

            _resetEmailColorCommand = new MvxCommand(() => { EmailAddressTextColor = Colors.PrimaryBlue; });
            ResetEmailColorCommand.Execute();

            // Unlike the login screen, there is no can-execute check, so the button works with
            // empty fields and Submit itself reports what is missing.
            _submitCommand = new MvxAsyncCommand(Submit);
            
            // The lambdas read UserInteraction only when a command runs, by which time property
            // injection has filled it.
            _membershipNumberInfoCommand = new MvxCommand(() => UserInteraction.Alert("Je CYNELIX nummer vind je op je CYNELIX-pas, of kan je opvragen bij de golfclub waar je lid bent.",
                                                                                  null, "CYNELIX-nummer", "OK"));
            _cardNumberInfoCommand = new MvxCommand(() =>  UserInteraction.Alert("Je barcode vind je op je CYNELIX-pas, of kan je opvragen bij de golfclub waar je lid bent.", null,
                                                                                  "Barcode", "OK"));
            _emailInfoCommand = new MvxCommand(() => UserInteraction.Alert("Registreer je met een persoonlijk en geldig e-mailadres. Dit hoeft niet hetzelfde te zijn als het e-mailadres dat je bij je CYNELIX lidmaatschapsregistratie hebt opgegeven",
                                                                 null, "E-mailadres", "OK"));
        }
        #endregion

        #region Methods

        /// <summary>
        /// Validates locally, calls the service, then navigates. Every exit after the loading
        /// indicator turns on also turns it off, whether by the success path, a catch block or
        /// HandleSubmitException.
        /// </summary>
        private async Task Submit()
        {
            // Set to false by any failed check and tested once after all three checks, so a single
            // alert covers all failures.
            var validated = true;

            // err becomes the alert title and msg the alert body; msg stays null until the first
            // failure, and later checks test it to keep the first failure's text.
            string err = null;
            string msg = null;
            
            // All three fields are checked and marked, but the alert shows only the first failure,
            // in the order membership number, barcode, e-mail.
            if (!IsMembershipNumberValid())
            {
                MembershipNumberTextColor = Colors.PrimaryRed;
                validated = false;
                err = "Je hebt een ongeldig of niet bestaand CYNELIX-nummer ingevoerd";
                msg = "Het CYNELIX-nummer bestaat uit minimaal 5 nummers. Je vindt deze op je CYNELIX pas.";
            }

            // Runs even when the membership number already failed, so the barcode field can also
            // turn red.
            if (!IsCardNumberValid())
            {
                CardNumberTextColor = Colors.PrimaryRed;
                validated = false;
                if (String.IsNullOrEmpty(msg))
                {
                    err = "Je hebt een ongeldig of niet bestaand barcode nummer ingevoerd\u200B";
                    msg = "De barcode bestaat uit 13 cijfers en begint met 26281. Je vindt deze op de achterzijde van je CYNELIX pas.";
                }
            }

            if (!IsEmailAddressValid())
            {
                EmailAddressTextColor = Colors.PrimaryRed;
                validated = false;
                if (String.IsNullOrEmpty(msg))
                {
                    err = "Je hebt een ongeldig of niet bestaand e-mailadres ingevoerd\u200B";
                    msg = "Voer een geldig e-mailadres in.";
                }
            }

            // Reached with err and msg always set, because any failed check fills them when msg is
            // still null.
            if (!validated)
            {
                UserInteraction.Alert(msg, null, err, "OK");
                return;
            }

            // Set after validation, so an input error never shows the loading indicator.
            ShowLoadingIndicator = true;

            try
            {
                // MembershipNumber.Value cannot throw here because validation returns false for
                // null.
                var response = await AccountService.IsCynelixMemberAsync(MembershipNumber.Value, CardNumber, EmailAddress);
                // Cleared before navigation begins, so the next screen does not open with the
                // indicator still on.
                ShowLoadingIndicator = false;
                // The check call receives the barcode without the prefix; the parameter for the
                // next step gets the full barcode with the prefix.
                await NavigationService.Navigate<RegistrationParameter>(typeof(ChoosePasswordViewModel), new RegistrationParameter
                                                                                                 {
                                                                                                     CardNumber = CardNumberPrefix + CardNumber,
                                                                                                     MemberShipNumber = MembershipNumber.ToString(),
                                                                                                     EmailAddress = EmailAddress,
                                                                                                     IsAlreadySubscribedToNewsletter = response.IsSubscribedToNewsLetter
                                                                                                 }).ConfigureAwait(false);
            }
            catch (System.Net.WebException ex)
            {
                // The tag "Ocurrence 1" tells this log entry apart from the general catch's
                // "Occurrence 2".
                LogManager.Error(ex, nameof(RegistrationViewModel), nameof(Submit), "Ocurrence 1");

                // A network failure marks no field red, since the input itself was not rejected.
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                   .Alert("Er kan op dit moment geen verbinding worden gemaakt. Controleer uw verbinding.", null,
                                          "Verbinding", "OK");

                ShowLoadingIndicator = false;
            }
            catch (EmailAlreadyExistsException)
            {
                // Only the e-mail field turns red here, since the other two fields passed the
                // service check.
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                   .Alert("Het ingevulde e-mailadres is al in gebruik.", () => { },
                                          "E-mailadres is al in gebruik", "OK");

                EmailAddressTextColor = Colors.PrimaryRed;

                ShowLoadingIndicator = false;
            }
            catch (RegistrationLimitReachedException)
            {
                // No field is marked, because the input is not at fault in this case.
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                   .Alert("Op dit moment worden er niet meer golfers toegelaten tot de testgroep. Binnenkort zul je samen met alle golfers in Nederland toegang krijgen tot de Fairwise app!", () => { },
                                          "Deze app is nog in testfase", "OK");

                ShowLoadingIndicator = false;
            }
            catch (AccountAlreadyExistsException ex)
            {
                // The title says the number or the barcode is in use, but HandleSubmitException
                // marks all three fields red.
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                   .Alert("Controleer of je de juiste gegevens hebt ingevuld en probeer het nog een keer.",
                                          null,
                                          "Dit CYNELIX-nummer of deze barcode is al in gebruik\u200B", "OK");

                HandleSubmitException(ex);
            }
            catch (MemberDoesNotExistException ex)
            {

                // "Meer informatie" opens the FAQ page in the browser; any other answer only
                // closes the dialog.
                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                      .Confirm("Dit is een niet geldig CYNELIX-nummer of niet geldige barcode of jouw club is nog niet aangesloten op Fairwise\n\nControleer of je de juiste gegevens hebt ingevuld en probeer het nog een keer.",
                                               moreInformationClicked =>
                                               {
                                                   if (moreInformationClicked)
                                                   {
                                                       // Not awaited, so an error opening the browser is
                                                       // not seen here.
                                                       Browser.OpenAsync("https://www.fairwise.example/app-faq/clubs");
                                                   }
                                               },
                                               "Er is een fout opgetreden",
                                               "Meer informatie", "Ok");
                
                // Runs right after Confirm is called, without waiting for the user's answer.
                HandleSubmitException(ex);
            }
            catch (Exception ex)
            {
                // Catches any other exception, including one thrown by the navigation call after a
                // successful service check.
                LogManager.Error(ex, nameof(RegistrationViewModel), nameof(Submit), "Occurrence 2");

                MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>()
                                   .Alert("Het is door een onbekende fout op dit moment niet mogelijk te registreren. Probeer het later nog eens", () => { }, "Er is een fout opgetreden", "OK");

                // All three fields are marked red even when the failure came from navigation and
                // not from the input.
                HandleSubmitException(ex);
            }
        }

        /// <summary>
        /// Marks all three fields red and hides the loading indicator. The exception argument is
        /// not used.
        /// </summary>
        private void HandleSubmitException(Exception ex)
        {

            // Resets the indicator so the user can submit again once the fields are corrected.
            CardNumberTextColor = Colors.PrimaryRed;
            MembershipNumberTextColor = Colors.PrimaryRed;
            EmailAddressTextColor = Colors.PrimaryRed;
            ShowLoadingIndicator = false;
        }
        #endregion

        #region Properties

        public string BarcodeHintText => _barcodeHintText;

        public string CYNELIXNumberHintText => _cynelixNumberHintText;

        public string EmailHintText => _emailHintText;

        /// <summary>
        /// The navigation parameter takes MembershipNumber.ToString(); for example, 12345 is sent
        /// as "12345".
        /// </summary>
        public int? MembershipNumber
        {
            get { return _membershipNumber; }
            set
            {
                _membershipNumber = value;
                RaisePropertyChanged(() => MembershipNumber);
            }
        }

        public string CardNumberPrefix => _cardNumberPrefix;

        /// <summary>
        /// Raises PropertyChanged on every set but does not strip or add the prefix; the joining
        /// happens in IsCardNumberValid and in the parameter for the next step.
        /// </summary>
        public string CardNumber
        {
            get { return _cardNumber; }
            set
            {
                _cardNumber = value;
                RaisePropertyChanged(() => CardNumber);
            }
        }

        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                _emailAddress = value;
                RaisePropertyChanged(() => EmailAddress);
            }
        }

        public Color MembershipNumberTextColor
        {
            get { return _membershipNumberTextColor; }
            set
            {
                _membershipNumberTextColor = value;
                RaisePropertyChanged(() => MembershipNumberTextColor);
            }
        }

        public Color CardNumberTextColor
        {
            get { return _cardNumberTextColor; }
            set
            {
                _cardNumberTextColor = value;
                RaisePropertyChanged(() => CardNumberTextColor);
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
        
        public IMvxCommand ResetMembershipNumberColorCommand => _resetMembershipNumberColorCommand;

        public IMvxCommand ResetCardNumberColorCommand => _resetCardNumberColorCommand;

        public IMvxCommand ResetEmailColorCommand => _resetEmailColorCommand;

        public IMvxCommand MembershipNumberInfoCommand => _membershipNumberInfoCommand;

        public IMvxCommand CardNumberInfoCommand => _cardNumberInfoCommand;

        public IMvxCommand EmailInfoCommand => _emailInfoCommand;

        #endregion

        #region Validation

        /// <summary>
        /// Null means the field is empty or has no valid integer, and counts as invalid before the
        /// validator runs.
        /// </summary>
        private bool IsMembershipNumberValid()
        {
            // Rejects null before ToString runs, which would otherwise give an empty string to the
            // validator.
            if (MembershipNumber == null)
                return false;

            // The validator receives the decimal string form; for example, 12345 is checked as
            // "12345".
            return MembershipNumberValidator.IsMembershipNumberValid(MembershipNumber.ToString());
        }

        private bool IsCardNumberValid()
        {
            // Checks the full barcode with the fixed prefix. A null CardNumber joins as empty,
            // leaving just the prefix.
            return CardNumberValidator.IsCardNumberValid(CardNumberPrefix + CardNumber);
        }

        private bool IsEmailAddressValid()
        {
            // A null or empty address goes to the shared validator unchanged, which alone decides.
            return EmailValidator.IsEmailValid(EmailAddress);
        }

        #endregion

    }
}
