/*
 * End-to-end checks of the profile area: each test starts the app on a phone folder against the
 * backend fixture that the class shares, types a script and reads the printed screens. Every test
 * logs in with the Login script. Results are read through After, which cuts the output at the last
 * echo of a typed line, and Top, which names the first view model shown from that point. Runs on
 * the same phone folder share stored data, so a later run can check what an earlier one saved.
 */
using Xunit;

namespace MideNex.Tests.Jobs
{
    public class ProfileTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;
        public ProfileTests(Backend backend) { _backend = backend; }

        /// <summary>
        /// Script for a first start: it skips onboarding, fills the login form, submits and
        /// confirms the dialog that follows. It ends with a newline so more commands can be
        /// appended.
        /// </summary>
        private static string Login(string email) => $@"do SkipCommand
do LoginCommand
set EmailAddress {email}
set Password Golf2026!
do SubmitCommand
OK
";

        [Fact]
        public void MainScreenShowsItsFourTabsTheBadgeAndCachesThePassesForUseOffline()
        {
            // The first member, on a throwaway phone, invites the second member as a friend. That
            // invite is what later shows up as one notification for the second member.
            _backend.Run(_backend.NewPhone(), Login("anna.bakker@mail.example") + @"do FriendsHostViewModel.AddFriendCommand
do RowSelectedByObject ListItems[0]
set SearchText Jan
do Items[0].InviteCommand");
            var phone = _backend.NewPhone();
            var run = _backend.Run(phone, Login("jan.devries@mail.example") + "do ShowNotificationsViewCommand");
            var main = run.After("> do SubmitCommand");
            Assert.Equal("MainViewModel", main.Top());
            Assert.Contains("title=\"Welkom\"", main);
            foreach (var tab in new[] { "FriendsHostViewModel", "MyGameViewModel", "ScoreCardStartViewModel", "ProfileViewModel" })
                Assert.Contains($"({tab})", main);
            // The badge is read only after the confirmed login. The leading spaces and trailing
            // newline match the whole property line, so a count such as 10 would not pass.
            Assert.Contains("  NotificationCount = 1\n", main.After("> OK"));
            Assert.Equal("NotificationsViewModel", run.After("> do ShowNotificationsViewCommand").Top());

            // Same phone with the offline setting: the pass can show the member's name here only
            // if the earlier online run stored it locally.
            var offline = _backend.Run(phone, "do ProfileViewModel.CynelixPassCommand\nshow CurrentPass.Svg", "", "MIDENEX_OFFLINE=true");
            Assert.Equal("CynelixPassViewModel", offline.After("> do ProfileViewModel.CynelixPassCommand").Top());
            Assert.Contains(">Jan de Vries</text>", offline.After("> show CurrentPass.Svg"));
            Assert.Contains("ShowCardNavigation = True", offline);
        }

        [Fact]
        public void ProfileShowsMyDataAndMyPhotoCanBeTakenDeletedAndChosen()
        {
            var phone = _backend.NewPhone();
            // Choosing a picture without the photo setting gets no file, so the profile still
            // reports no image afterwards.
            var cancelled = _backend.Run(phone, Login("anna.bakker@mail.example") + @"show ProfileViewModel.Profile.FullName
show ProfileViewModel.Profile.Club.Name
show ProfileViewModel.Profile.EmailAddress
do ProfileViewModel.ChoosePictureCommand
show ProfileViewModel.HasProfileImage");
            Assert.Contains("Profile.FullName = Anna Bakker", cancelled);
            Assert.Contains("Profile.Club.Name = Golfclub De Berkenhorst", cancelled);
            Assert.Contains("Profile.EmailAddress = anna.bakker@mail.example", cancelled);
            Assert.Contains("HasProfileImage = False", cancelled.After("> show ProfileViewModel.HasProfileImage"));

            var photo = System.IO.Path.Combine(phone, "foto.jpg");
            // A few bytes written into the phone folder serve as the picture that the photo
            // setting hands to the app.
            System.IO.File.WriteAllBytes(photo, new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 });
            var run = _backend.Run(phone, @"do ProfileViewModel.TakePictureCommand
show ProfileViewModel.PhotoUrl
do ProfileViewModel.DeletePictureCommand
show ProfileViewModel.HasProfileImage
do ProfileViewModel.ChoosePictureCommand
show ProfileViewModel.PhotoUrl", "", "MIDENEX_PHOTO=" + photo);
            // Splitting at the delete command keeps only the screens of the take-picture step. The
            // last number in the media name goes from 1 to 2 for the picture chosen later.
            Assert.Contains("/media/photo-2-1.jpg", run.After("> do ProfileViewModel.TakePictureCommand").Split("> do ProfileViewModel.Delete")[0]);
            Assert.Contains("HasProfileImage = False", run.After("> show ProfileViewModel.HasProfileImage"));
            Assert.Contains("/media/photo-2-2.jpg", run.After("> do ProfileViewModel.ChoosePictureCommand"));
        }

        [Fact]
        public void PreferencesAreStoredOnTheServerAndShownAfterANewStart()
        {
            var phone = _backend.NewPhone();
            _backend.Run(phone, Login("pieter.smit@mail.example") + @"set ProfileViewModel.ReceiveEmailNotifications false
set ProfileViewModel.ReceivePushNotifications false
set ProfileViewModel.AvailableInSearch false
set ProfileViewModel.AvailableInMarkerSearch false
set ProfileViewModel.SubscribeToNewsLetter true
set ProfileViewModel.ReceiveServiceNotifications false");
            // A run with only "show" is a new start, so the six values must come back from the
            // server. The system setting was not touched and stays True.
            var next = _backend.Run(phone, "show");
            foreach (var value in new[] { "ReceiveEmailNotifications = False", "ReceivePushNotifications = False", "AvailableInSearch = False",
                "AvailableInMarkerSearch = False", "SubscribeToNewsLetter = True", "ReceiveServiceNotifications = False", "ReceiveSystemNotifications = True" })
                Assert.Contains("  " + value + "\n", next.After("> show"));
        }

        [Fact]
        public void MembershipPassShowsEachCardWithItsBarcodeOrQrCode()
        {
            var run = _backend.Run(_backend.NewPhone(), Login("jan.devries@mail.example") + @"do ProfileViewModel.CynelixPassCommand
do NavigateToPreviousCardCommand
show CurrentPass.Svg
do NavigateToNextCardCommand
show CurrentPass.Svg");
            // Going back from the first card stays on it, so the piece after the first "> do"
            // holds that card's screen and barcode. After one step forward CanNavigateToNext is
            // False, so the second card is the last.
            var first = run.After("> do NavigateToPreviousCardCommand");
            Assert.Equal("CynelixPassViewModel", first.Top());
            Assert.Contains(">Golfclub De Berkenhorst</text>", first.Split("> do")[1]);
            Assert.Contains("id=\"processed-barcode\"", first.Split("> do")[1]);
            var second = run.After("> do NavigateToNextCardCommand");
            Assert.Contains("CanNavigateToNext = False", second);
            Assert.Contains(">Golfbaan Het Rietveld</text>", second);
            Assert.Contains("id=\"processed-qrcode\"", second);
        }

        [Fact]
        public void MyProfileOpenedFromMyTimelinePostLeadsToMyHomeClubToCallMailAndVisit()
        {
            // Opens the member's own profile through the reactions of the second timeline item,
            // then the home club. Each contact command is checked by the text it prints.
            var run = _backend.Run(_backend.NewPhone(), Login("jan.devries@mail.example") + @"do TimelineEvents[1].ReactionsCommand
do ProfileOpenCommand
do ClubCommand
show Club.Name
do PhoneNumberCommand
do EmailAddressCommand
do WebsiteCommand");
            Assert.Equal("ProfileOverrideViewModel", run.After("> do ProfileOpenCommand").Top());
            Assert.Equal("ClubDetailViewModel", run.After("> do ClubCommand").Top());
            Assert.Contains("Club.Name = Golfclub De Berkenhorst", run);
            Assert.Contains("dat=tel:0497-510000", run.After("> do PhoneNumberCommand"));
            Assert.Contains("compose to: info@berkenhorst.example", run.After("> do EmailAddressCommand"));
            Assert.Contains("https://www.berkenhorst.example", run.After("> do WebsiteCommand"));
        }
    }
}
