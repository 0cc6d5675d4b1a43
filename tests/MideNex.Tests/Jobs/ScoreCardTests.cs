/*
 * Score card rounds, checked end to end: starting a card, keeping its scores across a pause and
 * new starts, and aborting it from another phone. Also covered are the marker's decline, the
 * player's correction and the approval that ends in the handicap history. LoggedIn logs a phone in
 * once, so later runs on it start at the main screen. NewCard types the start flow and Holes types
 * stroke counts. Phones of different members share one backend, so one member's actions reach
 * another as notifications, and the order of runs within a test matters.
 */
using System.Linq;
using Xunit;

namespace MideNex.Tests.Jobs
{
    public class ScoreCardTests : IClassFixture<Backend>
    {
        /// <summary>
        /// Passed to the app as an environment variable holding a latitude and longitude, so the
        /// start screen greets the player at the course near that point.
        /// </summary>
        private const string NearDeBerkenhorst = "MIDENEX_LOCATION=51.36,5.32";
        private readonly Backend _backend;
        public ScoreCardTests(Backend backend) { _backend = backend; }

        /// <summary>A phone on which the member has logged in; the app starts anew on it for each run.</summary>
        private string LoggedIn(string email)
        {
            var phone = _backend.NewPhone();
            // One run that logs in and confirms. The phone folder then keeps the session for every
            // later run on it.
            _backend.Run(phone, $"do SkipCommand\ndo LoginCommand\nset EmailAddress {email}\nset Password Golf2026!\ndo SubmitCommand\nOK");
            return phone;
        }

        /// <summary>
        /// Sets holes from..to to first + i % 3 strokes, so the counts cycle first, first+1,
        /// first+2. For example, Holes(0, 1, 4) sets 4 and 5 for a total of 9, and Holes(0, 8, 4)
        /// repeats 4, 5, 6 three times for a total of 45.
        /// </summary>
        private static string Holes(int from, int to, int first) => string.Concat(Enumerable.Range(from, to - from + 1).Select(i => $"set CurrentScores[{i}].NumberOfStrokes {first + i % 3}\n"));

        /// <summary>A new qualifying card on the 9 holes of the course nearby, with Anna as my marker (and Pieter as my markee).</summary>
        private static string NewCard(bool markee) => @"do ScoreCardStartViewModel.StartCommand
do SelectLoopCommand Loops[0]
do SelectTeeCommand PresentableTees[1]
do LocalRulesCommand
back
do StartCommand
OK
do MyMarkerCommand
set SearchText ann
do SelectItemCommand Items[0]
" + (markee ? "do MarkingForCommand\nset SearchText pie\ndo SelectItemCommand Items[0]\n" : "") + "do StartCommand\nOK\n";

        /// <summary>
        /// One card is entered, paused, resumed after a new start and finally aborted on a second
        /// phone. Each step depends on the state the run before it left.
        /// </summary>
        [Fact]
        public void NewCardOnTheNearbyCourseWithMarkerAndMarkeeKeepsItsScoresThroughPauseAndNewStartsAndIsAborted()
        {
            var phone = LoggedIn("jan.devries@mail.example");
            // NewCard(true) also picks a markee. After the view switch hole 0 is set to 6, and the
            // pause leaves the card open.
            var round = _backend.Run(phone, "show ScoreCardStartViewModel.HeadingText\n" + NewCard(true)
                + Holes(0, 1, 4) + "do SwitchViewStateCommand\n" + Holes(0, 0, 6) + "do PauseCommand", "", NearDeBerkenhorst);
            Assert.Contains("HeadingText = Hallo Jan, welkom bij De Berkenhorst", round);
            var loops = round.After("> do ScoreCardStartViewModel.StartCommand");
            Assert.Equal("SelectLoopViewModel", loops.Top());
            Assert.Contains("Name=Berken/Heide", loops);
            Assert.Equal("SelectTeeViewModel", round.After("> do SelectLoopCommand").Top());
            Assert.Contains("Alle bomen met een paal zijn beschermd", round.After("> do LocalRulesCommand"));
            // This part of the output covers the span from coming back from the local rules to
            // opening the marker search. Starting in that span shows a dialog asking for a marker.
            Assert.Contains("title=\"Selecteer een marker\"", round.After("> back").Split("> do MyMarkerCommand")[0]);
            Assert.Equal("SelectMarkingForViewModel", round.After("> do MarkingForCommand").Top());
            // Chaining After narrows the output to the markee pick: the selection after the second
            // search, which leads to the create screen with both people set.
            var create = round.After("> set SearchText pie").After("> do SelectItemCommand");
            Assert.Equal("ScoreCardCreateViewModel", create.Top());
            Assert.Contains("  Marker = Anna\n", create);
            Assert.Contains("  MarkingFor = Pieter\n", create);
            Assert.Contains("  IsQualifying = True\n", create);
            Assert.Equal("ScoreCardViewModel", round.After("> OK").Top());
            // A total of 9 is 4 + 5 from Holes(0, 1, 4). The 6 appears once hole 0 is set to 6 in
            // the switched view.
            Assert.Contains("TotalHitsText = 9", round.After("> set CurrentScores[1]"));
            Assert.Contains("TotalHitsText = 6", round.After("> set CurrentScores[0]"));
            Assert.Equal("MainViewModel", round.After("> do PauseCommand").Top());
            Assert.Contains("  CanResume = True\n", round.After("> do PauseCommand"));

            // While the round is open, a card on another course cannot be qualifying: the reason shows.
            var resumed = _backend.Run(phone, @"show ScoreCardStartViewModel.HeadingText
do ScoreCardStartViewModel.ChangeCourseCommand
set SearchText rietv
do SelectItemCommand Items[0]
do SelectLoopCommand Loops[0]
do SelectTeeCommand PresentableTees[0]
set IsQualifying True
OK
back
back
back
back
do ScoreCardStartViewModel.StartCommand
do SwitchViewStateCommand");
            Assert.Contains("je hebt nog een qualifying scorekaart open staan", resumed);
            Assert.Contains("Name=Het Rietveld", resumed.After("> set SearchText rietv"));
            Assert.Contains("CanMemberPlayQualifying = False", resumed.After("> do SelectTeeCommand"));
            Assert.Contains("message=\"Er staat nog een qualifying scorekaart open.\"", resumed.After("> set IsQualifying True"));
            // The four backs leave the course-change screens, so the start command resumes the
            // paused card. Its totals show the scores survived the new start.
            Assert.Equal("ScoreCardViewModel", resumed.After("> do ScoreCardStartViewModel.StartCommand").Top());
            Assert.Contains("TotalHitsText = 9", resumed.After("> do ScoreCardStartViewModel.StartCommand"));
            Assert.Contains("TotalHitsText = 6", resumed.After("> do SwitchViewStateCommand"));

            // On another phone the round comes from the server's active card; there it is aborted.
            var other = _backend.Run(LoggedIn("jan.devries@mail.example"), "do ScoreCardStartViewModel.StartCommand\ndo NoReturnCommand\nOK");
            // The second phone never entered this card, so its score card and marker can only come
            // from the server.
            Assert.Equal("ScoreCardViewModel", other.After("> do ScoreCardStartViewModel.StartCommand").Top());
            Assert.Contains("HasMarker = True", other.After("> do ScoreCardStartViewModel.StartCommand"));
            Assert.Contains("title=\"Ronde afbreken?\"", other.After("> do NoReturnCommand"));
            var aborted = other.After("> OK");
            Assert.Equal("ScoreCardResultViewModel", aborted.Top());
            Assert.Contains("Heading = Je hebt je scorekaart afgebroken", aborted);
        }

        /// <summary>
        /// Runs alternate between the player's and the marker's phones, and each run sees what the
        /// other phone's earlier run stored on the server.
        /// </summary>
        [Fact]
        public void SubmittedCardIsDeclinedByTheMarkerCorrectedApprovedAndCountsInTheHandicapHistory()
        {
            var jan = LoggedIn("jan.devries@mail.example");
            // Five trips to the notifications screen and back come before the final typed line,
            // which answers the rating prompt checked below and opens the store link.
            var appearances = string.Concat(Enumerable.Repeat("do OpenNotificationsCommand\nback\n", 5));
            // All nine holes are set with Holes(0, 8, 4), for a total of 45. Submitting shows an
            // overview, where the start command and OK send the card before it is shared.
            var submit = _backend.Run(jan, NewCard(false) + Holes(0, 8, 4)
                + "do SubmitCommand\ndo StartCommand\nOK\ndo ShareCommand\n" + appearances + "Natuurlijk!", "", NearDeBerkenhorst);
            Assert.Equal("ScoreCardOverviewViewModel", submit.After("> do SubmitCommand").Top());
            var result = submit.After("> do StartCommand").After("> OK");
            Assert.Equal("ScoreCardResultViewModel", result.Top());
            Assert.Contains("Heading = Ik heb een qualifying ronde gespeeld op De Berkenhorst", result);
            Assert.Contains("Text=Mijn handicap wordt *13.2*", result);
            Assert.Contains("[Delen] Ik heb een qualifying ronde gespeeld op De Berkenhorst", submit.After("> do ShareCommand"));
            Assert.Contains("title=\"Vind jij de fairwayclub.example app ook zo gaaf?\"", submit);
            Assert.Contains("market://details?id=", submit.After("> Natuurlijk!"));

            var anna = LoggedIn("anna.bakker@mail.example");
            // The marker opens the request. A decline before any motivation is set is reported as
            // unable to run, and the last decline, after the motivation, returns to the
            // notifications.
            var declined = _backend.Run(anna, @"do MainViewModel.ShowNotificationsViewCommand
do PresentableNotifications[0].SelectDefaultCommand
do DeclineCommand
do DeclineCommand
set Motivation Hole 3 was een 7
do DeclineCommand");
            Assert.Contains("Jan de Vries vraagt je de scorekaart van De Berkenhorst", declined);
            Assert.Equal("ValidateScoreCardViewModel", declined.After("> do PresentableNotifications[0]").Top());
            Assert.Contains("TotalHitsText = 45", declined.After("> do PresentableNotifications[0]"));
            Assert.Contains("DeclineCommand cannot run now", declined);
            Assert.Equal("NotificationsViewModel", declined.After("> do DeclineCommand").Top());

            // The player sees the motivation and raises hole 3 (index 2) from 6 to 7, which takes
            // the total from 45 to 46, then resubmits. After OK the rejected screen is gone.
            var corrected = _backend.Run(jan, "do MainViewModel.ShowNotificationsViewCommand\ndo PresentableNotifications[0].SelectDefaultCommand\nset Scores[2].NumberOfStrokes 7\ndo SubmitCommand\nOK");
            Assert.Contains("heeft je scorekaart van De Berkenhorst afgekeurd: Hole 3 was een 7", corrected);
            Assert.Equal("ScoreCardRejectedViewModel", corrected.After("> do PresentableNotifications[0]").Top());
            Assert.Contains("TotalHitsText = 46", corrected.After("> set Scores[2]"));
            Assert.NotEqual("ScoreCardRejectedViewModel", corrected.After("> OK").Top());

            var approved = _backend.Run(anna, "do MainViewModel.ShowNotificationsViewCommand\ndo PresentableNotifications[0].SelectDefaultCommand\ndo AcceptCommand\nOK");
            Assert.Contains("TotalHitsText = 46", approved.After("> do PresentableNotifications[0]"));
            // The marker accepts the corrected card of 46, and the empty notification list shows
            // the request was handled.
            Assert.Contains("PresentableNotifications (0)", approved.After("> OK"));

            // Opens the handicap page from the first item of the game tab, then the details of the
            // first score in its index list.
            var history = _backend.Run(jan, "do MyGameViewModel.ListItems[0].SelectCommand\ndo NavigateToScoreCard HandicapIndexScores[0]\nshow ScoreCard.StablefordSum");
            var handicap = history.After("> do MyGameViewModel.ListItems[0]");
            Assert.Equal("MyHandicapViewModel", handicap.Top());
            Assert.Contains("CurrentHandicapText = 14.2", handicap);
            Assert.Contains("HandicapIndexScores (5)", handicap);
            Assert.Contains("AdjustedGrossScore=44", handicap);
            var details = history.After("> do NavigateToScoreCard");
            Assert.Equal("ScoreCardDetailsViewModel", details.Top());
            Assert.Matches("FormattedProgress = 1[.,]0", details);
            Assert.Contains("ScoreCard.StablefordSum = 17", details);
        }
    }
}
