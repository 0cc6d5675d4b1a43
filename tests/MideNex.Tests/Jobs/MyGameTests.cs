/*
 * Scenario tests for the my-game area, each starting on a new phone: First logs a member in and
 * runs the given lines in the same app start, and a later Run on that phone continues signed in.
 * Step cuts the output of one input line, up to the next input line. Berkenhorst is the shared
 * script that starts a round on a seeded course, so scorecards can be played, paused, resumed,
 * changed and deleted. Some runs pass a location setting to place the phone at the seeded event,
 * which earns the event award.
 */
using System.Linq;
using Xunit;

namespace MideNex.Tests.Jobs
{
    /// <summary>My game: handicap and history, scorecards, rankings, awards and the event award, my courses.</summary>
    public class MyGameTests : IClassFixture<Backend>
    {
        /// <summary>
        /// Same login script as elsewhere, with {0} filled by First via string.Format.
        /// </summary>
        private const string Login = "do SkipCommand\ndo LoginCommand\nset EmailAddress {0}\nset Password Golf2026!\ndo SubmitCommand\nOK\n";
        /// <summary>
        /// Starts a scorecard: search the course by part of its name, take the first course and
        /// first loop, and the second tee.
        /// </summary>
        private const string Berkenhorst = "do ScoreCardStartViewModel.StartCommand\nset SearchText Berken\ndo SelectItemCommand Items[0]\ndo SelectLoopCommand Loops[0]\ndo SelectTeeCommand PresentableTees[1]\n";
        private readonly Backend _backend;
        public MyGameTests(Backend backend) { _backend = backend; }

        /// <summary>A first start on a new phone: log in, then type the lines.</summary>
        private string First(string phone, string email, string input, params string[] settings) => _backend.Run(phone, string.Format(Login, email) + input, "", settings);

        /// <summary>What the screens showed after the first input line that starts with the given text, up to the next input line.</summary>
        private static string Step(string output, string line)
        {
            // Returns an empty string when the line never occurs, so a Contains assertion on it
            // fails.
            var at = output.IndexOf(line, System.StringComparison.Ordinal);
            if (at < 0) return "";
            // The search starts after the matched text, so the command's own line does not end the
            // slice; "\n> " marks the next input line.
            var end = output.IndexOf("\n> ", at + line.Length, System.StringComparison.Ordinal);
            return end < 0 ? output.Substring(at) : output.Substring(at, end - at);
        }

        [Fact]
        public void MyGameShowsTheIndexAndTheRankingSentenceAndTheHandicapHistory()
        {
            // The show line prints the main screen, so its handicap and ranking sentence can be
            // checked before the history screen opens.
            var output = First(_backend.NewPhone(), "jan.devries@mail.example", "show\ndo MyGameViewModel.HandicapClicked");
            var game = output.After("> show");
            Assert.Contains("MyHandicap = 13.2", game);
            Assert.Contains("Je staat op de 2e plek in de handicap ranking binnen je vriendengroep!", game);
            var history = output.After("> do MyGameViewModel.HandicapClicked");
            Assert.Equal("MyHandicapViewModel", history.Top());
            Assert.Contains("LowHandicap = LOW HANDICAP: 12.2", history);
            Assert.Contains("HandicapIndexScores (4)", history);
            Assert.Contains("CourseName=Het Rietveld, ScoreDifferential=14.2", history);
        }

        [Fact]
        public void MyHandicapShowsTheCapAndMyScorecardsResumeAPausedRoundOpenAPlayedCardHoleByHoleAndDeleteIt()
        {
            var phone = _backend.NewPhone();
            // Checks the handicap page first, then starts a non-qualifying round and answers the
            // prompt with Positive, so the first run ends with a card left active.
            var first = First(phone, "pieter.smit@mail.example", "do MyGameViewModel.HandicapClicked\nback\n" + Berkenhorst + "set IsQualifying False\ndo StartCommand\nPositive");
            Assert.Contains("ShowCapIndicator = True", Step(first, "> do MyGameViewModel.HandicapClicked"));   // Pieter's index is held by the soft cap
            // Holes 0 to 8 alternate 4 and 5 strokes (4,5,4,5,4,5,4,5,4), which gives 5×4 + 4×5 =
            // 40, the total checked on the details and hole screens.
            var strokes = string.Concat(System.Linq.Enumerable.Range(0, 9).Select(i => $"set CurrentScores[{i}].NumberOfStrokes {4 + i % 2}\n"));
            // The second start opens the scorecards page, resumes the active card, fills in the
            // strokes and submits. It then opens the finished card, views its holes, and deletes
            // it after first cancelling the prompt.
            var resumed = _backend.Run(phone, "do MyGameViewModel.RowSelectedByObject ListItems[1]\n" + "do ResumePausedScoreCard\n" + strokes
                + "do SubmitCommand\ndo StartCommand\nPositive\ndo ToMyGameCommand\n"
                + "do MyGameViewModel.RowSelectedByObject ListItems[1]\ndo NavigateToScoreCard ScoreCards[0]\ndo ViewScoreCardCommand\nback\n"
                + "do PromptDeleteScoreCardCommand\nAnnuleren\ndo PromptDeleteScoreCardCommand\nJa, verwijder");
            // Step matches the first my-game line, so this is the scorecards page before the
            // resume: an active card and no finished ones yet.
            Assert.Contains("HasActiveScoreCard = True", Step(resumed, "> do MyGameViewModel"));
            Assert.Contains("ScoreCards (0)", Step(resumed, "> do MyGameViewModel"));
            Assert.Equal("ScoreCardViewModel", resumed.After("> do ResumePausedScoreCard").Top());
            Assert.Equal("ScoreCardResultViewModel", resumed.After("> Positive").Top());
            var cards = resumed.After("> do ToMyGameCommand");
            Assert.Contains("CourseName=De Berkenhorst, Status=Finished", cards.After("> do MyGameViewModel"));
            var details = cards.After("> do NavigateToScoreCard");
            Assert.Equal("ScoreCardDetailsViewModel", details.Top());
            Assert.Contains("TotalNumberOfStrokes = 40", details);
            var holes = cards.After("> do ViewScoreCardCommand");
            Assert.Equal("NonEditableScoreCardViewModel", holes.Top());
            Assert.Contains("Scores (9)", holes);
            Assert.Contains("TotalHitsText = 40", holes);
            // Cancelling the delete prompt keeps the details screen on top.
            Assert.Equal("ScoreCardDetailsViewModel", cards.After("> Annuleren").Top());
            var deleted = cards.After("> Ja, verwijder");
            Assert.Equal("MyScoreCardsViewModel", deleted.Top());
            Assert.Contains("ScoreCards (0)", deleted);
        }

        [Fact]
        public void APastScorecardGetsAnotherMarker()
        {
            var phone = _backend.NewPhone();
            // The round is set up with a first marker chosen before the start, and all nine holes
            // get 5 strokes, so a finished card exists for the second run.
            First(phone, "anna.bakker@mail.example", Berkenhorst + "do MyMarkerCommand\nset SearchText Jan\ndo SelectItemCommand Items[0]\ndo StartCommand\nPositive\n"
                + string.Concat(Enumerable.Range(0, 9).Select(i => $"set CurrentScores[{i}].NumberOfStrokes 5\n")) + "do SubmitCommand\ndo StartCommand\nOK");
            // The second run changes the marker from the details screen, goes back, and opens the
            // same card again to see whether the change is kept.
            var output = _backend.Run(phone, "do MyGameViewModel.RowSelectedByObject ListItems[1]\ndo NavigateToScoreCard ScoreCards[0]\n"
                + "do ChangeMarkerCommand\nset SearchText Pieter\ndo SelectItemCommand Items[0]\nback\ndo NavigateToScoreCard ScoreCards[0]");
            // Step stops at the next input line, so this is the details screen before the change.
            Assert.Contains("MarkerName = Jan de Vries", Step(output, "> do NavigateToScoreCard"));
            Assert.Equal("SelectMyMarkerViewModel", output.After("> do ChangeMarkerCommand").Top());
            var changed = output.After("> do SelectItemCommand");
            Assert.Equal("ScoreCardDetailsViewModel", changed.Top());
            Assert.Contains("MarkerName = Pieter Smit", changed);
            Assert.Contains("MarkerName = Pieter Smit", output.After("> do NavigateToScoreCard"));
        }

        [Fact]
        public void RankingsByGroupBirdiesAndFriendsWithTheirInfoPages()
        {
            // The rankings page (ListItems[2]) opens the handicap ranking with its info page and
            // the friends ranking with a friend's profile. Three backs return to the rankings
            // page, where ListItems[1] opens the birdie ranking and its info.
            var output = First(_backend.NewPhone(), "jan.devries@mail.example", "do MyGameViewModel.RowSelectedByObject ListItems[2]\n"
                + "do RowSelectedByObject ListItems[0]\ndo InfoCommand\nback\ndo FriendsRankingCommand\ndo FriendSelectedCommand Friends[0]\nback\nback\nback\n"
                + "do RowSelectedByObject ListItems[1]\ndo InfoCommand");
            Assert.Contains("SubTitle=Je staat op plaats 2 binnen je vriendengroep", output.After("> do MyGameViewModel"));
            var handicap = output.After("> do RowSelectedByObject ListItems[0]");
            Assert.Equal("HandicapRankingViewModel", handicap.Top());
            // The group row must give position 2 out of 5.
            Assert.Contains("Title=Nederlandse golfers, Ranking=2, Total=5", handicap);
            Assert.Contains("Title = Over de Handicap Ranking", Step(output, "> do InfoCommand"));
            var friends = output.After("> do FriendsRankingCommand");
            Assert.Equal("FriendsRankingViewModel", friends.Top());
            Assert.Contains("[0] RankingFriendViewModel {Me=False, MemberId=4, Rank=1, FirstName=Pieter", friends);
            Assert.Equal("FriendViewModel", output.After("> do FriendSelectedCommand").Top());
            Assert.Equal("BirdieRankingViewModel", output.After("> do RowSelectedByObject ListItems[1]").Top());
            Assert.Contains("Title = Over de Birdieranking", output.After("> do InfoCommand"));
        }

        [Fact]
        public void AwardsOpenAndShare()
        {
            // Being at an event records the awards earned so far (Jan's handicap went down 7 %).
            var output = First(_backend.NewPhone(), "jan.devries@mail.example", "do MyGameViewModel.RowSelectedByObject ListItems[2]\ndo RowSelectedByObject ListItems[2]\n"
                + "do AwardListItems[1].SelectAwardCommand AwardListItems[1].Awards[0]\ndo ShareCommand", "MIDENEX_LOCATION=52.245,4.437");
            // In the awards page, the row at index 1 is the handicap-progression shelf, and its
            // first award is opened and shared.
            var awards = output.After("> do RowSelectedByObject ListItems[2]");
            Assert.Equal("AwardsViewModel", awards.Top());
            Assert.Contains("[1] AwardListItem {ShelfType=HandicapProgression, Title=Handicap verbetering", awards);
            var award = output.After("> do AwardListItems[1]");
            Assert.Equal("AwardViewModel", award.Top());
            Assert.Contains("MetaDescription = 5 % verbetering (brons)", award);
            Assert.Contains("Award delen: 5 % verbetering (brons) http://", output.After("> do ShareCommand"));
        }

        [Fact]
        public void BeingAtAnEventEarnsItsAward()
        {
            // The secondary command on the first notification opens the award from the
            // notification list; two backs return to the main screen before the my-game awards row
            // is read.
            var output = First(_backend.NewPhone(), "anna.bakker@mail.example", "do OpenNotificationsCommand\ndo PresentableNotifications[0].SecondaryCommand PresentableNotifications[0]\nback\nback\ndo MyGameViewModel.RowSelectedByObject ListItems[2]",
                "MIDENEX_LOCATION=52.2451,4.4372");
            Assert.Contains("SubTitle=Je hebt 1 awards in je prijzenkast", output.After("> do MyGameViewModel"));
            Assert.Contains("[0] PresentableNotification {Text=Gefeliciteerd! Je hebt een award gewonnen: Golf events - Ik was erbij!", output.After("> do OpenNotificationsCommand"));
            var award = output.After("> do PresentableNotifications[0]");
            Assert.Equal("AwardViewModel", award.Top());
            Assert.Contains("MetaDescription = Open Golfdagen 2026", award);
        }

        [Fact]
        public void MyCoursesAddBySearchOpenCallMailAndRemove()
        {
            // "xx" is too short to search, so the message must appear. Two courses are added from
            // the search, and the first one opens with call and mail actions. The second course is
            // then removed after an OK on the warning.
            var output = First(_backend.NewPhone(), "anna.bakker@mail.example", "do MyGameViewModel.RowSelectedByObject ListItems[3]\ndo AddCourseCommand\n"
                + "set SearchText xx\nset SearchText Rietveld\ndo SelectItemCommand Items[0]\nset SearchText duin\ndo SelectItemCommand Items[0]\nback\n"
                + "do SelectCourseCommand Courses[0]\ndo MakeCallCommand\ndo EmailCommand\nback\ndo RemoveCourseWithWarningCommand Courses[1]\nOK");
            Assert.Contains("InformationText = Voer minimaal 3 karakters in", output.After("> set SearchText xx"));
            Assert.Contains("[0] AddCourseListItem {Id=103, Name=Duinzicht", output.After("> set SearchText duin"));
            // Step finds the first back, which closes the add-course search, so the list then
            // holds both added courses.
            Assert.Contains("Courses (2)", Step(output, "> back"));
            var detail = output.After("> do SelectCourseCommand");
            Assert.Equal("CourseDetailViewModel", detail.Top());
            Assert.Contains("TitleText = Het Rietveld", detail);
            Assert.Contains("dat=tel:038-4200000", output.After("> do MakeCallCommand"));
            Assert.Contains("compose to: info@rietveld.example", output.After("> do EmailCommand"));
            // After OK on the removal warning, only the first course added is left at index 0.
            var removed = output.After("> OK");
            Assert.Contains("Courses (1)", removed);
            Assert.Contains("[0] MyCourseListItem {Id=102, Name=Het Rietveld", removed);
        }
    }
}
