/*
 * Drives the app end to end through a shared Backend fixture. Each test takes a new phone, feeds
 * it a script of input lines (do a command, set or show a property, OK), and asserts on the
 * printed output. LogIn builds the common opening of every script. Step cuts the output into the
 * part that answers one echoed input line. Because every test uses the same fixture instance, what
 * one phone books is seen by the next phone within a test.
 */
using Xunit;

namespace MideNex.Tests.Jobs
{
    public class BookingTests : IClassFixture<Backend>
    {
        private readonly Backend _backend;
        public BookingTests(Backend backend) { _backend = backend; }

        /// <summary>
        /// Runs skip, login and submit with the given address and a fixed password, then opens the
        /// tee time flow. The trailing newline lets a test append its own lines directly.
        /// </summary>
        private static string LogIn(string email) => $"do SkipCommand\ndo LoginCommand\nset EmailAddress {email}\nset Password Golf2026!\ndo SubmitCommand\nOK\ndo ScoreCardStartViewModel.StartTeeTimeCommand\n";

        /// <summary>What the app showed after the nth time of an input line, up to the next line.</summary>
        private static string Step(string output, string line, int nth = 1)
        {
            // Each pass searches past the previous hit, so nth = 2 finds the second echo.
            // Appending "\n" keeps "> set SearchText ee" from matching inside "> set SearchText
            // Eersel".
            var at = -1;
            for (var i = 0; i < nth; i++) at = output.IndexOf(line + "\n", at + 1, System.StringComparison.Ordinal);
            // The slice ends at the next "\n> " prompt echo, or runs to the end for the last
            // input. For example, for "> a\nx\n> b\ny" and line "> a", at = 0 and next = 5, giving
            // "> a\nx".
            var next = at < 0 ? -1 : output.IndexOf("\n> ", at + 1, System.StringComparison.Ordinal);
            return at < 0 ? "" : next < 0 ? output.Substring(at) : output.Substring(at, next - at);
        }

        [Fact]
        public void FindCoursesByNameOrCityAndCallACourseWithoutOnlineBooking()
        {
            // "ee" has only 2 characters and gets the minimum-length hint. "duin" finds a course
            // that is not bookable, so selecting it offers a phone link and the search screen
            // stays on top. "Zwolle" lists a city entry that opens the city's course list.
            var output = _backend.Run(_backend.NewPhone(), LogIn("jan.devries@mail.example") + @"set SearchText ee
set SearchText duin
do SelectItemCommand Items[1]
set SearchText Zwolle
do SelectItemCommand Items[3]
do SelectCourseCommand Courses[1]");
            Assert.Contains("InformationText = Voer minimaal 3 karakters in", Step(output, "> set SearchText ee"));
            Assert.Contains("Title=Duinzicht, City=Noordwijk, IsBookable=False", Step(output, "> set SearchText duin"));
            var call = Step(output, "> do SelectItemCommand Items[1]");
            Assert.Contains("tel:071-3600000", call);
            Assert.Equal("SearchCoursesOrCitiesViewModel", call.Top());
            var city = Step(output, "> do SelectItemCommand Items[3]");
            Assert.Equal("SearchCoursesByCityViewModel", city.Top());
            Assert.Contains("Title = Regio Zwolle", city);
            Assert.Contains("Title=Het Rietveld, City=Zwolle, IsBookable=True", city);
            var times = output.After("> do SelectCourseCommand Courses[1]");
            Assert.Equal("SearchTimeViewModel", times.Top());
            Assert.Contains("CourseOrCityTitle = Het Rietveld", times);
            Assert.DoesNotContain("Problem seen during binding", times);
        }

        [Fact]
        public void PickATeeTimeByDayHolesPlayersPartOfDayAndLoop()
        {
            // Going to the previous day is refused on the starting day. The later lines set
            // players, part of day, loop and holes one by one, and the asserts check that all of
            // them are reflected together after the last change.
            var output = _backend.Run(_backend.NewPhone(), LogIn("jan.devries@mail.example") + @"set SearchText Eersel
do SelectItemCommand Items[1]
do SelectPreviousDayCommand
do SelectNextDayCommand
do PickupPlayers.SelectCommand 3 spelers
do PickupPartOfDay.SelectCommand Middag
do SelectLoopCommand DisplayedLoops[1]
do PickupHoles.SelectCommand 18 holes
do TeeTimes[1].Block1.SelectCommand");
            Assert.Contains("SelectPreviousDayCommand cannot run now", Step(output, "> do SelectPreviousDayCommand"));
            Assert.Contains("Selected=True, Title=Heide", Step(output, "> do SelectLoopCommand DisplayedLoops[1]"));
            var times = Step(output, "> do PickupHoles.SelectCommand 18 holes");
            Assert.Contains("PlayersTitle = 3 spelers", times);
            Assert.Contains("TimeOfDayTitle = Middag", times);
            Assert.Contains("HolesTitle = 18 holes", times);
            Assert.Contains("[0] LoopViewModel {Selected=True, Title=Berken/Heide}", times);
            Assert.Contains("[0] TeeTimesGroupViewModel {Title=12:00}", times);
            var check = output.After("> do TeeTimes[1].Block1.SelectCommand");
            Assert.Equal("CheckTeeTimeBookingViewModel", check.Top());
            Assert.Contains("- 12:00", check);
            Assert.Contains("HolesAndLoopTitle = 18 holes (Berken/Heide)", check);
            Assert.Contains("FeeTitle = €55,- p.p.*", check);
        }

        [Fact]
        public void CompleteAndPlaceTheBookingThenCallOrRouteToTheClub()
        {
            // The four BookTeeTimeCommand runs are read by nth: the first lacks consent, the
            // second lacks a phone number, the third lacks a player type, and the fourth succeeds.
            // OK follows the first and third attempts, whose asserts expect a message. The second
            // only turns the phone underline red.
            var output = _backend.Run(_backend.NewPhone(), LogIn("jan.devries@mail.example") + @"set SearchText Eersel
do SelectItemCommand Items[1]
do SelectNextDayCommand
do PickupPlayers.SelectCommand 3 spelers
do TeeTimes[1].Block2.SelectCommand
do BookTeeTimeCommand
OK
set Consent True
do BookTeeTimeCommand
set PhoneNumber 0612345678
do BookTeeTimeCommand
OK
do ShowPlayerTypePopupCommand
do AddPlayerTypeCommand Greenfee
do AddPlayerCommand
set SearchText Anna
do SelectItemCommand Items[0]
do AddPlayerTypeCommand TicketOrMembership
do AddPlayerCommand
set SearchText Henk Groen
do AddPlayerByNameCommand
do AddPlayerTypeCommand Greenfee
do BookTeeTimeCommand
show Players[0].Player
show Players[1].Player
show Players[2].Player
do PhoneCommand
do AddressCommand
do CloseCommand");
            Assert.Contains("U moet akkoord gaan met de voorwaarden", Step(output, "> do BookTeeTimeCommand"));
            Assert.Contains("PhoneNumberUnderlineColorName = PrimaryRed", Step(output, "> do BookTeeTimeCommand", 2));
            Assert.Contains("U moet nog een spelerstype opgeven", Step(output, "> do BookTeeTimeCommand", 3));
            // The second Greenfee choice is made after the third player is added, which is why
            // CanAddPlayer is then False.
            var players = Step(output, "> do AddPlayerTypeCommand Greenfee", 2);
            Assert.Contains("PlayerTypeText=(On)beperkt speelrecht, strippen-, jaarkaart", players);
            Assert.Contains("CanAddPlayer = False", players);
            var summary = Step(output, "> do BookTeeTimeCommand", 4);
            Assert.Equal("BookingSummaryViewModel", summary.Top());
            Assert.Contains("Players (3)", summary);
            // Players added during the booking come first in the list, and the logged-in member
            // comes last, at Players[2].
            Assert.Contains("Name=Anna Bakker, PhotoUrl=null, City=Eersel, PlayerType=TicketOrMembership", Step(output, "> show Players[0].Player"));
            Assert.Contains("Name=Henk Groen, PhotoUrl=null, City=null, PlayerType=Greenfee", Step(output, "> show Players[1].Player"));
            Assert.Contains("Name=Jan de Vries", Step(output, "> show Players[2].Player"));
            Assert.Contains("- 08:10", summary);
            Assert.Contains("PhoneNumberValue = 0497-510000", summary);
            Assert.Contains("tel:0497-510000", Step(output, "> do PhoneCommand"));
            Assert.Contains("geo:0,0?q=Heideweg+10+5521+AA+Eersel", Step(output, "> do AddressCommand"));
            Assert.Equal("MainViewModel", output.After("> do CloseCommand").Top());
        }

        [Fact]
        public void ABookedTeeTimeIsNoLongerOfferedToAnotherMember()
        {
            // Jan's phone is in Dutch time: the time picked is the time booked.
            const string search = @"set SearchText Rietveld
do SelectItemCommand Items[1]
do SelectNextDayCommand
do PickupHoles.SelectCommand 18 holes
";
            // Jan's run is given the Amsterdam timezone, so the first slot he picks, 07:30, is
            // also the time he books.
            var jan = _backend.Run(_backend.NewPhone(), LogIn("jan.devries@mail.example") + search + @"do TeeTimes[1].Block1.SelectCommand
set Consent True
set PhoneNumber 0611111111
do BookTeeTimeCommand", "", "TZ=Europe/Amsterdam");
            var booked = jan.After("> do BookTeeTimeCommand");
            Assert.Equal("BookingSummaryViewModel", booked.Top());
            Assert.Contains("- 07:30", booked);

            // Anna searches the same course and day on another phone. Because her first offered
            // slot is 07:38, the 07:30 slot Jan just booked is no longer offered to her.
            var anna = _backend.Run(_backend.NewPhone(), LogIn("anna.bakker@mail.example") + search + @"do PickupPlayers.SelectCommand 4 spelers
do TeeTimes[1].Block1.SelectCommand");
            var first = anna.After("> do TeeTimes[1].Block1.SelectCommand");
            Assert.Equal("CheckTeeTimeBookingViewModel", first.Top());
            Assert.Contains("- 07:38", first);
        }
    }
}
