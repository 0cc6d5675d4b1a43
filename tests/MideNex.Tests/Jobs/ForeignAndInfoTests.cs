/*
 * End-to-end tests that drive the app through a scripted backend: each test gets a phone from the
 * shared Backend fixture, runs command lines on it, and checks the captured screen output.
 * LoggedIn() runs the login script once and returns the phone, so the test's second Run starts the
 * app again on a signed-in phone. The tests cover entering a round played abroad, including its
 * validation messages; refusing a card that has no holes chosen; and opening the terms, privacy,
 * contact, ranking-info and local-rules pages.
 */
using Xunit;

namespace MideNex.Tests.Jobs
{
    public class ForeignAndInfoTests : IClassFixture<Backend>
    {
        /// <summary>
        /// Script for the login screen: skip the intro, open login, fill both fields, submit, and
        /// answer the dialog that follows with OK.
        /// </summary>
        private const string Login = "do SkipCommand\ndo LoginCommand\nset EmailAddress jan.devries@mail.example\nset Password Golf2026!\ndo SubmitCommand\nOK\n";
        private readonly Backend _backend;
        public ForeignAndInfoTests(Backend backend) { _backend = backend; }

        /// <summary>A phone on which Jan logged in; the next run is a new start of the app.</summary>
        private string LoggedIn()
        {
            var phone = _backend.NewPhone();
            // Reading the screen right after the submit line and requiring MainViewModel makes a
            // failed login fail here, not later in a confusing assertion of the calling test.
            Assert.Equal("MainViewModel", _backend.Run(phone, Login).After("> do SubmitCommand").Top());
            return phone;
        }

        [Fact]
        public void ARoundAbroadIsCheckedThenSubmittedAndShowsItsResult()
        {
            // The first submit has no course name, so it must stop with a message. Once the name
            // is set, the second submit must stop on the slope of 200. The marker is then replaced
            // by typing a name, and the slope is set to 128, which lies inside the allowed range.
            // A bare "2" line answers the holes and tee choices, so they become the 18-holes and
            // yellow-tee values checked below.
            var output = _backend.Run(LoggedIn(), @"do ScoreCardStartViewModel.ChangeCourseCommand
do NavigateToForeignScoreCardCommand
do NavigateToCountrySelectionCommand
set SearchText an
show
do SelectItemCommand Items[1]
set LoopName North
do HolesCommand
2
do TeeCommand
2
set CourseRate 71,8
set SlopeRate 200
set Par 72
set Stableford 34
do SwitchQualifyingCommand
do NavigateToMarkerCommand
set SearchText anna
do SelectItemCommand Items[0]
do SubmitCommand
Ok
set CourseName La Manga Club
do SubmitCommand
Ok
do NavigateToMarkerCommand
set SearchText Tom Peeters
do AddMarkerByNameCommand
set SlopeRate 128
do SubmitCommand");
            // The list is printed by the show line after the "an" search; the row at index 3 must
            // be Spain, while Items[1] of the same search is the country that gets picked.
            Assert.Contains("[3] Country {Id=5, CountryName=Spanje}", output.After("> show"));
            var card = output.After("> do SelectItemCommand Items[0]");
            Assert.Contains("CountryName = Duitsland", card);
            Assert.Contains("FormattedHole = 18 Holes", card);
            Assert.Contains("FormattedTee = Geel", card);
            Assert.Contains("Marker = Anna Bakker", card);
            // This message comes from the first SubmitCommand, because CourseName has not been set
            // at that point.
            Assert.Contains("[Melding] Baan is verplicht", card);
            // Only after CourseName is set does the second submit reach the slope check, and 200
            // lies outside the 55–155 range in the message.
            Assert.Contains("[Melding] SR moet tussen 55 en 155 zijn", output.After("> set CourseName"));
            Assert.Contains("Marker = Tom Peeters", output.After("> do AddMarkerByNameCommand"));
            var result = output.After("> do SubmitCommand");
            Assert.Equal("ForeignScoreCardResultViewModel", result.Top());
            // The heading says qualifying because SwitchQualifyingCommand was run once on the card
            // before submitting.
            Assert.Contains("Heading = Ik heb een qualifying ronde gespeeld op La Manga Club", result);
        }

        [Fact]
        public void ACardWithoutHolesIsRefusedWithAMessage()
        {
            // The card gets a country, course and loop, but no HolesCommand or TeeCommand step
            // runs, so the submit must end in the generic error message.
            var output = _backend.Run(LoggedIn(), @"do ScoreCardStartViewModel.ChangeCourseCommand
do NavigateToForeignScoreCardCommand
do NavigateToCountrySelectionCommand
set SearchText an
do SelectItemCommand Items[1]
set CourseName La Manga Club
set LoopName North
do SubmitCommand
Ok");
            Assert.Contains("[Melding] Er is helaas iets misgegaan", output.After("> do SubmitCommand"));
        }

        [Fact]
        public void TheInfoAndLegalPagesOpenFromTheirScreens()
        {
            var phone = _backend.NewPhone();
            // The terms and privacy commands are put on the login screen, before the email field,
            // so they run while the member is still logged out; the same phone is then reused
            // signed in for the second Run.
            var account = _backend.Run(phone, Login.Replace("set EmailAddress", "do TermsCommand\ndo PrivacyCommand\nset EmailAddress"));
            var output = _backend.Run(phone, @"do ScoreCardStartViewModel.TermsButtonCommand
do ScoreCardStartViewModel.PrivacyButtonCommand
do ProfileViewModel.ContactCommand
do MyGameViewModel.NavigateToRankingCommand
do InfoCommand
back
back
do MyGameViewModel.RowSelectedByObject MyGameViewModel.ListItems[2]
do RowSelectedByObject ListItems[1]
do InfoCommand
back
back
back
do ScoreCardStartViewModel.ChangeCourseCommand
set SearchText rietveld
do SelectItemCommand Items[0]
do SelectLoopCommand Loops[0]
do SelectTeeCommand PresentableTees[0]
do LocalRulesCommand");
            // StartsWith means the browser line must come right after the command's own line, with
            // no screen in between.
            Assert.StartsWith("> do TermsCommand\n[Browser] https://www.sportbond.example/app/gebruikersvoorwaarden", account.After("> do TermsCommand"));
            Assert.StartsWith("> do PrivacyCommand\n[Browser] https://www.sportbond.example/app/privacyverklaring", account.After("> do PrivacyCommand"));
            Assert.Contains("[Browser] https://www.sportbond.example/app/gebruikersvoorwaarden", output.After("> do ScoreCardStartViewModel.TermsButtonCommand"));
            Assert.Contains("[Browser] https://www.sportbond.example/app/privacyverklaring", output.After("> do ScoreCardStartViewModel.PrivacyButtonCommand"));
            Assert.Contains("[Browser] http://www.clubportaal.example/app/faq", output.After("> do ProfileViewModel.ContactCommand"));
            Assert.Contains("Title = Over de Handicap Ranking", output.After("> do MyGameViewModel.NavigateToRankingCommand"));
            // After takes the text from the first InfoCommand line, so this slice also holds the
            // handicap-ranking info page shown before the birdie one.
            var birdie = output.After("> do InfoCommand");
            Assert.Equal("ContentPageViewModel", birdie.Top());
            Assert.Contains("Title = Over de Birdieranking", birdie);
            // The local-rules page is reached only after a course, loop and tee have all been
            // picked from the course search.
            var rules = output.After("> do LocalRulesCommand");
            Assert.Equal("ContentPageViewModel", rules.Top());
            Assert.Contains("Title = Plaatselijke regels", rules);
            Assert.Contains("Text = Sloten zijn rode hindernissen.", rules);
        }
    }
}
