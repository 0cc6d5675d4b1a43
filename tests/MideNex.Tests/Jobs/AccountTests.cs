/*
 * Plays text scripts on a phone from Backend.NewPhone through Backend.Run: "do" runs a command,
 * "set" assigns a property, and lines such as "OK" or "Ja, verwijder" are given where a dialog is
 * open. The output echoes each script line after "> " among what the app showed. Tests cut it up
 * with Between and After, look for text such as title=, message= and "Name = Value", and read the
 * top screen with Top. Running a second script on the same phone shows what persists across a
 * start.
 */
using System;
using Xunit;

namespace MideNex.Tests.Jobs
{
    /// <summary>Getting started and the account: each test uses its own seeded member, since the backend lives for the class.</summary>
    public class AccountTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;
        public AccountTests(Backend backend) { _backend = backend; }

        /// <summary>
        /// Skips the onboarding, logs in with {0} as the e-mail and {1} as the password, and closes
        /// the dialog that follows. Tests append their own lines after it.
        /// </summary>
        private const string Login = "do SkipCommand\ndo LoginCommand\nset EmailAddress {0}\nset Password {1}\ndo SubmitCommand\nOK\n";

        /// <summary>What was shown after the first input line holding <paramref name="from"/> and before the next one holding <paramref name="to"/>.</summary>
        private static string Between(string output, string from, string to)
        {
            // Both searches are ordinal, and the end is sought only past the start marker. A
            // missing end marker takes the rest of the output. A missing start marker gives -1, so
            // Substring throws and the test fails.
            var start = output.IndexOf(from, StringComparison.Ordinal);
            var end = output.IndexOf(to, start + from.Length, StringComparison.Ordinal);
            return output.Substring(start, (end < 0 ? output.Length : end) - start);
        }

        [Fact]
        public void OnboardingPagesOnAndASeededMemberRegistersWithThePasswordAndNewsletterChosen()
        {
            var output = _backend.Run(_backend.NewPhone(), @"do NextCommand
do NextCommand
do NextCommand
do NextCommand
do SkipCommand
do RegisterCommand
set MembershipNumber 20598163
set CardNumber 00567890
do SubmitCommand
OK
set EmailAddress kees.visser@mail.example
do SubmitCommand
OK
set CardNumber 00567896
do SubmitCommand
set Password Birdie2026!
set RepeatPassword Birdie2025!
do SubmitCommand
OK
set RepeatPassword Birdie2026!
do ToggleSubscribeToNewsletter
do SubmitCommand
OK
back");
            // Four NextCommand steps reach the last onboarding page before skipping.
            Assert.Contains("IsLastPage = True", Between(output, "> do NextCommand", "> do SkipCommand"));
            // The first submit has numbers but no e-mail, so the invalid e-mail dialog is
            // expected. After the e-mail is set, card number 00567890 is rejected, and 00567896
            // leads to the password screen.
            Assert.Contains("title=\"Je hebt een ongeldig of niet bestaand e-mailadres ingevoerd", Between(output, "> set CardNumber", "> OK"));
            Assert.Contains("message=\"Dit is een niet geldig CYNELIX-nummer of niet geldige barcode", Between(output, "> set EmailAddress", "> OK"));
            Assert.Equal("ChoosePasswordViewModel", Between(output, "> set CardNumber 00567896", "> set Password").After("> do SubmitCommand").Top());
            Assert.Contains("title=\"De wachtwoorden komen niet overeen", Between(output, "> set RepeatPassword Birdie2025!", "> OK"));
            var main = output.After("> do SubmitCommand");
            Assert.Equal("MainViewModel", main.Top());
            Assert.Contains("SubscribeToNewsLetter = True", main.After("(ProfileViewModel)"));
            // After "back" on the main screen, no screen is expected on top.
            Assert.Null(output.After("> back").Top());
        }

        [Fact]
        public void LoginRefusesAnEmptyFieldAndAWrongPasswordAndLogoutLeadsToTheIntroductionAlsoAtTheNextStart()
        {
            // The same phone is used again at the end to show that the logout persists into the
            // next start.
            var phone = _backend.NewPhone();
            var output = _backend.Run(phone, @"do SkipCommand
do LoginCommand
set EmailAddress anna.bakker@mail.example
do SubmitCommand
set Password Golf2025!
do SubmitCommand
OK
set Password Golf2026!
do SubmitCommand
OK
do ProfileViewModel.LogoutCommand");
            // Submitting with an empty password is expected to be refused as a command that cannot
            // run.
            Assert.Contains("! InvalidOperationException: SubmitCommand cannot run now", Between(output, "> do SubmitCommand", "> set Password"));
            Assert.Contains("title=\"Dit is geen geldige combinatie", Between(output, "> set Password Golf2025!", "> OK"));
            Assert.Equal("MainViewModel", Between(output, "> set Password Golf2026!", "> do ProfileViewModel").After("> do SubmitCommand").Top());
            Assert.Equal("IntroductionViewModel", output.After("> do ProfileViewModel.LogoutCommand").Top());
            // An empty script only starts the app again.
            Assert.Equal("IntroductionViewModel", _backend.Run(phone, "").Top());
        }

        [Fact]
        public void ForgotPasswordAsksForAnEmailAddressAndSendsTheResetMail()
        {
            var output = _backend.Run(_backend.NewPhone(), @"do SkipCommand
do LoginCommand
do ForgotPasswordCommand
do SubmitCommand
OK
set EmailAddress anna.bakker@mail.example
do SubmitCommand
OK");
            Assert.Equal("ForgotPasswordViewModel", output.After("> do ForgotPasswordCommand").Top());
            Assert.Contains("title=\"Je hebt een ongeldig of niet bestaand e-mailadres ingevoerd", Between(output, "> do SubmitCommand", "> OK"));
            Assert.Contains("message=\"Indien je e-mailadres bij ons bekend is, is er een e-mail verstuurd", output.After("> set EmailAddress"));
            Assert.Equal("LoginViewModel", output.After("> OK").Top());
        }

        [Fact]
        public void ChangedPasswordWorksAtTheNextLoginAndTheOldOneNoLonger()
        {
            // The first repeat does not match, the second succeeds. After logging out, the old
            // password is refused and the new one leads to the main screen.
            var output = _backend.Run(_backend.NewPhone(), string.Format(Login, "pieter.smit@mail.example", "Golf2026!") + @"do ProfileViewModel.ChangePasswordCommand
set OldPassword Golf2026!
set NewPassword Eagle2027!
set RepeatNewPassword Eagle2028!
do SubmitCommand
OK
set RepeatNewPassword Eagle2027!
do SubmitCommand
OK
do ProfileViewModel.LogoutCommand
do LoginCommand
set EmailAddress pieter.smit@mail.example
set Password Golf2026!
do SubmitCommand
OK
set Password Eagle2027!
do SubmitCommand");
            Assert.Contains("title=\"De nieuwe wachtwoorden komen niet overeen", Between(output, "> set RepeatNewPassword Eagle2028!", "> OK"));
            Assert.Contains("title=\"Wachtwoord gewijzigd\"", Between(output, "> set RepeatNewPassword Eagle2027!", "> OK"));
            Assert.Contains("title=\"Dit is geen geldige combinatie", output.After("> do LoginCommand"));
            Assert.Equal("MainViewModel", output.After("> set Password Eagle2027!").After("> do SubmitCommand").Top());
        }

        [Fact]
        public void ChangeOfTheLoginEmailAsksForThePasswordAndSendsTheConfirmationMail()
        {
            var output = _backend.Run(_backend.NewPhone(), string.Format(Login, "jan.devries@mail.example", "Golf2026!") + @"do ProfileViewModel.ChangeUsernameCommand
set Username jan@devries.example
do SubmitCommand
OK
set PassWord Golf2026!
do SubmitCommand
OK");
            Assert.Contains("title=\"Het ingevulde wachtwoord is niet correct", Between(output, "> set Username", "> OK"));
            Assert.Contains("title=\"Verzoek tot e-mailadres wijzigen verstuurd\"", output.After("> set PassWord"));
            Assert.Equal("MainViewModel", output.After("> OK").Top());
        }

        [Fact]
        public void AccountIsDeletedOnlyWithTheConfirmationWordAndItsLoginNoLongerWorks()
        {
            var phone = _backend.NewPhone();
            // Registers a fresh member, subscribes to the newsletter, then tries deletion first
            // with the lower-case word and then with the exact one.
            var output = _backend.Run(phone, @"do SkipCommand
do RegisterCommand
set MembershipNumber 20367290
set CardNumber 00345678
set EmailAddress sanne.jansen@mail.example
do SubmitCommand
set Password Birdie2026!
set RepeatPassword Birdie2026!
do ToggleSubscribeToNewsletter
do SubmitCommand
OK
do ProfileViewModel.NavigateToRemoveProfileViewCommand
set UserInput delete
do PromptConfirmationCommand
set SubscribeToNewsLetter false
set UserInput DELETE
do PromptConfirmationCommand
Ja, verwijder");
            // With the lower-case word the button stays disabled and no dialog opens.
            var typo = Between(output, "> set UserInput delete", "> set SubscribeToNewsLetter");
            Assert.Contains("ButtonEnabled = False", typo);
            Assert.DoesNotContain("[dialog]", typo);
            Assert.Contains("SubscribeToNewsLetter = False", Between(output, "> set SubscribeToNewsLetter", "> set UserInput DELETE"));
            Assert.Equal("IntroductionViewModel", output.After("> Ja, verwijder").Top());

            // Logging in again with the deleted account's credentials must fail and leave the
            // introduction screen on top.
            var again = _backend.Run(phone, @"do LoginCommand
set EmailAddress sanne.jansen@mail.example
set Password Birdie2026!
do SubmitCommand");
            Assert.Equal("IntroductionViewModel", again.Top());
            Assert.Contains("title=\"Dit is geen geldige combinatie", again.After("> do SubmitCommand"));
        }
    }
}
