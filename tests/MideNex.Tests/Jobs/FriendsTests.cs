/*
 * Scenario tests for friends, the timeline and notifications, run against the shared Backend
 * fixture, where phones keep their logged-in session from one Run to the next. A single test may
 * switch between two or three phones to act as different members, so an invite sent on one phone
 * shows up in the notifications on another. Between and Block cut the captured output into the
 * part after one input line and the part of one view model. Both are internal and are reused by
 * NotificationTests, together with Login. NotificationTests adds runs that place the phone at the
 * event location, and app starts from push-notification and deep-link arguments.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace MideNex.Tests.Jobs
{
    /// <summary>Friends, a friend's profile, the timeline and its reactions. Each test uses its own members or leaves what it changed as it was.</summary>
    public class FriendsTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;
        public FriendsTests(Backend backend) { _backend = backend; }

        /// <summary>
        /// Format template: string.Format puts the member's email address at {0}; the rest matches
        /// the login script used in the other test classes.
        /// </summary>
        internal const string Login = "do SkipCommand\ndo LoginCommand\nset EmailAddress {0}\nset Password Golf2026!\ndo SubmitCommand\nOK\n";
        /// <summary>
        /// Tapping the segmented control on the main screen switches it to the friends list, so
        /// FriendsViewModel appears in the output that follows.
        /// </summary>
        internal const string FriendsTab = "tap segmentedcontrol_layout\n";

        /// <summary>What was shown after the first input line holding <paramref name="from"/> and before the next one holding <paramref name="to"/>.</summary>
        internal static string Between(string output, string from, string to)
        {
            // The search for `from` runs over the whole output, not only input lines, and `from`
            // must occur there, or start would be -1. Example: with from "> set SearchText An\n",
            // the trailing newline keeps "> set SearchText Anna" from matching.
            var start = output.IndexOf(from, StringComparison.Ordinal);
            // The search for `to` begins after the end of `from`, so a `to` that is a prefix of
            // `from` finds the next line, not the same one.
            var end = output.IndexOf(to, start + from.Length, StringComparison.Ordinal);
            // If `to` never follows, the slice runs to the end of the output.
            return output.Substring(start, (end < 0 ? output.Length : end) - start);
        }

        /// <summary>The values one view model showed, in the first screen list of <paramref name="shown"/>.</summary>
        internal static string Block(string shown, string viewModel)
        {
            // Only the first "(ViewModel)" header counts; later screens of the same view model are
            // ignored.
            var at = shown.IndexOf($"({viewModel})", StringComparison.Ordinal);
            // An empty result makes a Contains assertion fail and a DoesNotContain assertion pass.
            if (at < 0) return "";
            // The next "\n== " header closes the block, so the slice holds only this view model's
            // values; with no further header it runs to the end.
            var end = shown.IndexOf("\n== ", at, StringComparison.Ordinal);
            return shown.Substring(at, (end < 0 ? shown.Length : end) - at);
        }

        [Fact]
        public void AFriendIsFoundAndInvitedAcceptsOnTheOtherPhoneIsRemovedAfterTheConfirmAndDeclinesANewInvite()
        {
            var jan = _backend.NewPhone();
            var anna = _backend.NewPhone();
            // Inside the add-friend screen, ListItems[1] is the share-invite row and ListItems[0]
            // opens the member search. The two-letter search must be refused before the full name
            // finds a result.
            var output = _backend.Run(jan, string.Format(Login, "jan.devries@mail.example") + FriendsTab + @"do FriendsViewModel.AddFriendCommand
do RowSelectedByObject ListItems[1]
do RowSelectedByObject ListItems[0]
set SearchText An
set SearchText Anna
do Items[0].InviteCommand");
            // The friends list before any invite already holds a seeded friend.
            Assert.Contains("FullName=Pieter Smit", Block(output.After("> tap"), "FriendsViewModel"));
            Assert.Contains("[Delen] Uitnodigen voor deze app", Between(output, "ListItems[1]", "ListItems[0]"));
            Assert.Contains("InformationText = Voer minimaal 3 karakters in", Between(output, "> set SearchText An\n", "> set SearchText Anna"));
            Assert.Contains("FullName=Anna Bakker", Between(output, "> set SearchText Anna", "> do Items"));
            Assert.Contains("ShowInvitedText=True", output.After("> do Items[0].InviteCommand"));

            // The invited member logs in on a second phone, accepts from the notifications and
            // goes back to the friends tab; the inviter's phone is left untouched meanwhile.
            output = _backend.Run(anna, string.Format(Login, "anna.bakker@mail.example") + @"do OpenNotificationsCommand
do AcceptFriendRequestCommand PresentableNotifications[0]
back
" + FriendsTab);
            // The slice between the login OK and the first command is the main screen straight
            // after login, with the unread-invite badge and an empty timeline without an error
            // text.
            var main = Between(output, "> OK", "> do OpenNotificationsCommand");
            Assert.Contains("NotificationCount = 1", Block(main, "MainViewModel"));
            Assert.Contains("DisplayNoMessages = True", Block(main, "TimelineViewModel"));
            Assert.DoesNotContain("Door een onbekende fout", Block(main, "TimelineViewModel"));
            Assert.Contains("Text=Jan de Vries wil je als vriend toevoegen", Between(output, "> do OpenNotificationsCommand", "> do Accept"));
            Assert.Contains("PresentableNotifications (0)", Between(output, "> do Accept", "> back"));
            Assert.Contains("FullName=Jan de Vries", Block(output.After("> tap"), "FriendsViewModel"));

            // The inviter's phone continues signed in. The first removal is cancelled and the
            // second confirmed, then the removed member is invited again by searching a number
            // instead of a name.
            output = _backend.Run(jan, FriendsTab + @"do RemoveFriendWithWarningCommand Friends[1]
Cancel
do RemoveFriendWithWarningCommand Friends[1]
OK
do FriendsViewModel.AddFriendCommand
do RowSelectedByObject ListItems[0]
set SearchText 20231544
do Items[0].InviteCommand");
            // Friends (2) before removal: the seeded friend plus the member who just accepted.
            Assert.Contains("Friends (2)", Block(Between(output, "> tap", "> do Remove"), "FriendsViewModel"));
            Assert.Contains("message=\"Weet u zeker dat u Anna Bakker verwijderen?\"", Between(output, "> do Remove", "> Cancel"));
            // After Cancel the count is still 2, so the warning dialog alone changes nothing.
            Assert.Contains("Friends (2)", Block(Between(output, "> Cancel", "> do Remove"), "FriendsViewModel"));
            var removed = Block(Between(output, "> OK", "> do FriendsViewModel.AddFriendCommand"), "FriendsViewModel");
            Assert.Contains("Friends (1)", removed);
            Assert.DoesNotContain("Anna Bakker", removed);
            Assert.Contains("ShowInvitedText=True", output.After("> do Items[0].InviteCommand"));

            // Declining the second invite leaves this member with no friends, which puts the list
            // back to how it was before the test.
            output = _backend.Run(anna, @"do OpenNotificationsCommand
do DeclineFriendRequestCommand PresentableNotifications[0]
back
" + FriendsTab);
            Assert.Contains("PresentableNotifications (0)", Between(output, "> do Decline", "> back"));
            Assert.Contains("ShowNoFriendsItem = True", Block(output.After("> tap"), "FriendsViewModel"));
        }

        [Fact]
        public void AFriendsProfileShowsTheHandicapAndOpensTheFriendsAwards()
        {
            // Friends[0] is the seeded friend; the profile's award subtitle and handicap come
            // before the awards screen is opened.
            var output = _backend.Run(_backend.NewPhone(), string.Format(Login, "jan.devries@mail.example") + FriendsTab + @"do ProfileOpenCommand Friends[0]
do GoToAwardsCommand");
            var friend = Between(output, "> do ProfileOpenCommand", "> do GoToAwardsCommand");
            Assert.Equal("FriendViewModel", friend.Top());
            Assert.Contains("SubTitle=Pieter Smit heeft 0 awards in zijn prijzenkast", friend);
            Assert.Contains("Handicap 9.8", friend);
            var awards = output.After("> do GoToAwardsCommand");
            Assert.Equal("AwardsViewModel", awards.Top());
            Assert.Contains("Title = Awards van Pieter", awards);
            Assert.Contains("AwardListItems (9)", awards);
        }

        [Fact]
        public void AFriendSearchWithoutNetworkSaysTheSearchFailed()
        {
            var phone = _backend.NewPhone();
            _backend.Run(phone, string.Format(Login, "jan.devries@mail.example"));
            // Login runs first without the offline setting; only the second run, with
            // MIDENEX_OFFLINE=true, makes the search fail. The empty third argument means no start
            // arguments.
            var output = _backend.Run(phone, FriendsTab + "do FriendsViewModel.AddFriendCommand\ndo RowSelectedByObject ListItems[0]\nset SearchText Anna", "", "MIDENEX_OFFLINE=true");
            Assert.Contains("InformationText = Zoeken is niet gelukt. Probeer het later nog een keer.", output.After("> set SearchText Anna"));
        }

        [Fact]
        public void TheTimelineShowsPagesOfTenReloadsLoadsMoreAndOpensACallToAction()
        {
            // The timeline loads ten items, LoadMoreItemsCommand adds the remaining two for 12,
            // and ReloadCommand drops back to the first ten. The first item's call-to-action opens
            // the browser.
            var output = _backend.Run(_backend.NewPhone(), string.Format(Login, "jan.devries@mail.example") + @"do LoadMoreItemsCommand
do ReloadCommand
do TimelineEvents[0].CallToActionCommand");
            var first = Block(Between(output, "> OK", "> do LoadMore"), "TimelineViewModel");
            Assert.Contains("TimelineEvents (10)", first);
            Assert.Contains("[0] BasePresentableTimelineItem {Id=101, MemberId=1, Text=Reserveer je starttijd voor het najaar", first);
            Assert.Contains("Text=Pieter speelde een ronde op Het Rietveld", first);
            Assert.DoesNotContain("Door een onbekende fout", first);
            var more = Block(Between(output, "> do LoadMore", "> do Reload"), "TimelineViewModel");
            Assert.Contains("TimelineEvents (12)", more);
            Assert.Contains("[11] BasePresentableTimelineItem {Id=112,", more);
            Assert.Contains("TimelineEvents (10)", Block(Between(output, "> do Reload", "> do TimelineEvents"), "TimelineViewModel"));
            Assert.Contains("[Browser] https://www.sportbond.example/golfgo", output.After("> do TimelineEvents[0].CallToActionCommand"));
        }

        [Fact]
        public void ReactionsArePostedOnAFriendsRoundOpenTheAuthorsAndTheFriendOpensThemFromTheNotifications()
        {
            var output = _backend.Run(_backend.NewPhone(), string.Format(Login, "jan.devries@mail.example") + @"do TimelineEvents[2].ReactionsCommand
set Reaction a
set Reaction Mooie ronde!
do AddReactionCommand
set Reaction Op naar de volgende
do AddReactionCommand
do Comments[0].ProfileOpenCommand
back
do ProfileOpenCommand");
            Assert.Equal("TimelineReactionsViewModel", output.After("> do TimelineEvents[2].ReactionsCommand").Top());
            Assert.Contains("Text = Pieter speelde een ronde op Het Rietveld", output.After("> do TimelineEvents[2].ReactionsCommand"));
            // A one-character reaction is not enough to enable adding it.
            Assert.Contains("CanAddReaction = False", Between(output, "> set Reaction a", "> set Reaction Mooie"));
            Assert.Contains("Comments (1)", Between(output, "> do AddReactionCommand", "> set Reaction Op"));
            Assert.Contains("Comments (2)", Between(output, "> set Reaction Op", "> do Comments"));
            Assert.Equal("ProfileOverrideViewModel", output.After("> do Comments[0].ProfileOpenCommand").Top());
            Assert.Equal("FriendViewModel", output.After("> do ProfileOpenCommand").Top());

            // The friend whose round got the two reactions logs in on a new phone. The badge
            // counts the two reaction notifications, and marking one as completed leaves one in
            // the list.
            output = _backend.Run(_backend.NewPhone(), string.Format(Login, "pieter.smit@mail.example") + @"do OpenNotificationsCommand
do WatchTimelineItemCommand PresentableNotifications[0]
back
do MarkNotificationAsCompletedCommand PresentableNotifications[0]");
            Assert.Contains("NotificationCount = 2", Block(Between(output, "> OK", "> do OpenNotificationsCommand"), "MainViewModel"));
            Assert.Contains("Text=Jan de Vries heeft gereageerd op je tijdlijnbericht", Between(output, "> do OpenNotificationsCommand", "> do Watch"));
            var item = Between(output, "> do Watch", "> back");
            Assert.Equal("TimelineReactionsViewModel", item.Top());
            Assert.Contains("Comments (2)", item);
            Assert.Contains("PresentableNotifications (1)", output.After("> do MarkNotificationAsCompletedCommand"));
        }
    }

    /// <summary>Notifications of awards (earned at an event location), and opening the app from a push notification or a deep link.</summary>
    public class NotificationTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;
        public NotificationTests(Backend backend) { _backend = backend; }

        /// <summary>
        /// Six TrackViewCommand lines on the main view model, used as leading input before each
        /// deep-link check in APushNotificationOrADeepLinkOpensItsScreen.
        /// </summary>
        private const string Wait = "do MainViewModel.TrackViewCommand\ndo MainViewModel.TrackViewCommand\ndo MainViewModel.TrackViewCommand\ndo MainViewModel.TrackViewCommand\ndo MainViewModel.TrackViewCommand\ndo MainViewModel.TrackViewCommand\n";

        /// <summary>Runs the app on a phone that stands at the seeded event's location.</summary>
        private string RunAtTheEvent(string phone, string input) => _backend.Run(phone, input, "", "MIDENEX_LOCATION=52.245,4.437");

        [Fact]
        public void AnAwardNotificationOpensTheAwardIsMarkedReadAndTheBadgeFollows()
        {
            var output = RunAtTheEvent(_backend.NewPhone(), string.Format(FriendsTests.Login, "jan.devries@mail.example") + @"do OpenNotificationsCommand
do WatchAwardCommand PresentableNotifications[0]
back
do MarkNotificationAsCompletedCommand PresentableNotifications[0]
back");
            // A pattern instead of a fixed count, because other tests running against the same
            // fixture can leave notifications for this member.
            Assert.Matches("NotificationCount = [1-9]", FriendsTests.Block(FriendsTests.Between(output, "> OK", "> do OpenNotificationsCommand"), "MainViewModel"));
            Assert.Contains("Text=Gefeliciteerd! Je hebt een award gewonnen: Golf events - Ik was erbij!", FriendsTests.Between(output, "> do OpenNotificationsCommand", "> do Watch"));
            var award = FriendsTests.Between(output, "> do Watch", "> back");
            Assert.Equal("AwardViewModel", award.Top());
            Assert.Contains("MetaDescription = Open Golfdagen 2026", award);
            // Marking the first notification removes the award one, so a single notification
            // remains.
            var marked = FriendsTests.Between(output, "> do Mark", "> back");
            Assert.Contains("PresentableNotifications (1)", marked);
            Assert.DoesNotContain("Golf events - Ik was erbij!", marked);
            Assert.Contains("NotificationCount = 0", FriendsTests.Block(output.After("> back"), "MainViewModel"));
        }

        [Fact]
        public void APushNotificationOrADeepLinkOpensItsScreen()
        {
            var phone = _backend.NewPhone();
            var output = RunAtTheEvent(phone, string.Format(FriendsTests.Login, "pieter.smit@mail.example") + "do OpenNotificationsCommand");
            // Group 1 captures the notification Id and group 2 its ReferenceId, taken from the
            // award notification that the event location created.
            var award = Regex.Match(output.After("> do OpenNotificationsCommand"), @"Id=(\d+), ReferenceId=(\d+), Type=Award");

            // The app start opens the notification's screen, and only that.
            var shown = _backend.Run(phone, "", $"--notification action=AwardNotification,referenceId={award.Groups[2].Value},notificationId={award.Groups[1].Value}");
            Assert.Equal("AwardViewModel", shown.Top());
            Assert.DoesNotContain("activity NotificationsActivity created", shown);
            // A timeline-item notification for item 103 must start the reactions activity and must
            // not start the award one.
            shown = _backend.Run(phone, "", "--notification action=TimelineItemNotification,referenceId=103");
            Assert.Contains("activity TimeLineReactionActivity created", shown);
            Assert.DoesNotContain("activity AwardActivity created", shown);

            // The deep link opens the friends list, and the block is taken after the tracked
            // screen name, so it belongs to that screen.
            Assert.Contains("FullName=Jan de Vries", FriendsTests.Block(_backend.Run(phone, Wait, "--deeplink https://app.example/vrienden").After("screen_name=VriendenMijnvrienden"), "FriendsViewModel"));
            var ranking = _backend.Run(phone, Wait + "back", "--deeplink https://app.example/handicapranking");
            // ranking.After("> do") starts at the first Wait line, so Top gives the screen showing
            // before the final back, and back returns to MainViewModel.
            Assert.Equal("HandicapRankingViewModel", ranking.After("> do").Top());
            Assert.Equal("MainViewModel", ranking.After("> back").Top());
        }
    }
}
