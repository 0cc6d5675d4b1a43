// Stand-in for the app's backend tee-time service (GolfGo): course search, tee sheets made from each course's
// first and last tee time and interval, and bookings that take the booked places off the sheet.
using System.Text.Json.Nodes;

namespace MideNex.StubServer
{
    public partial class Api
    {
        const int FlightSize = 4;

        object TeeCourse(Course c) => new
        {
            c.CourseNumber, c.Name, ImgUrl = $"{_base}/media/course-{c.Id}.png", c.Address, c.Postalcode, c.City, c.Club.PhoneNumber, Distance = 0.0, c.Latitude, c.Longitude,
            c.Club.Description, c.Fee, c.NineHolesFee, c.EighteenHolesFee, c.AllowedPlayerTypes, c.IsBookable, Loops = c.Loops.Select(TeeLoop)
        };
        static object TeeLoop(Loop l) => new { l.Name, Number = l.LoopId, LoopTypeId = l.H.Count > 9 ? 2 : 1, Is18Holes = l.H.Count > 9, IsQualifying = l.CanPlayQualifying };

        /// <summary>Places already booked at one start: the course, loop, day and time.</summary>
        int Booked(int courseNumber, int loop, DateTime start) => S.Bookings.Where(b => b.CourseNumber == courseNumber && b.Loop1 == loop && b.Start == start).Sum(b => b.Players);

        IEnumerable<DateTime> Sheet(Course c, DateTime day)
        {
            var t = day.Date + TimeSpan.Parse(c.FirstTeeTime); var end = day.Date + TimeSpan.Parse(c.LastTeeTime);
            for (; t <= end; t = t.AddMinutes(Math.Max(1, c.TeeInterval))) yield return t;
        }

        /// <summary>The free starts of a course on a day between two times, for a number of players (local time, as the app sends it).</summary>
        List<object> FreeTimes(Call c, string courseNr, string loopNr, string holes, string date, string players, string from, string to)
        {
            var course = S.CourseByNumber(int.TryParse(courseNr, out var cn) ? cn : 0) ?? throw new ApiError(1201, "Onbekende baan");
            if (!course.IsBookable || !DateTime.TryParse(date, out var day)) return new();
            int.TryParse(loopNr, out var ln); int.TryParse(holes, out var h); var p = Math.Max(1, int.TryParse(players, out var pp) ? pp : 1);
            var lo = TimeSpan.TryParse(from, out var f) ? f : TimeSpan.Zero; var hi = TimeSpan.TryParse(to, out var u) ? u : new TimeSpan(23, 59, 59);
            var loops = course.Loops.Where(l => ln > 0 ? l.LoopId == ln : h is not (9 or 18) || l.H.Count == h);
            return loops.SelectMany(l => Sheet(course, day).Where(t => t.TimeOfDay >= lo && t.TimeOfDay <= hi && t > DateTime.Now)
                    .Select(t => (l, t, free: FlightSize - Booked(course.CourseNumber, l.LoopId, t))))
                .Where(x => x.free >= p).OrderBy(x => x.t)
                .Select(x => (object)new { Time = x.t.ToString("HH:mm:ss"), Loop1 = x.l.LoopId.ToString(), Loop2 = "0", Slots = x.free, Exclusive = x.free == FlightSize ? 1 : 0, MinHoles = x.l.H.Count, MaxHoles = x.l.H.Count })
                .ToList();
        }

        void MapBooking()
        {
            const string T = "/api/teetime/1.0/";
            Get(T + "GetCourses", false, c =>
            {
                var term = c.Get("SearchTerm"); var city = S.Seed.Cities.FirstOrDefault(x => x.Id == c.Int("CityId"))?.Name; var id = c.Int("CourseId");
                var found = S.Courses.Where(k => (Has(k.Name, term) || Has(k.City, term)) && (city == null || k.City == city) && (id == 0 || k.CourseNumber == id || k.Id == id)).ToList();
                return new
                {
                    Courses = found.Where(k => k.IsBookable).Select(TeeCourse), NearbyCourses = Array.Empty<object>(),
                    NonBookableCourses = found.Where(k => !k.IsBookable).Select(TeeCourse), NonBookableNearbyCourses = Array.Empty<object>()
                };
            });
            Get(T + "GetTeeTime", false, c => new { TeeTimes = FreeTimes(c, c.Get("CourseNr"), c.Get("LoopNr"), c.Get("Holes"), c.Get("Date"), c.Get("Players"), c.Get("FromTime"), c.Get("ToTime")) });
            Get("/api/teetime-external/1.0/GetTeeTimes", false, c =>
            {
                var times = FreeTimes(c, c.Get("courseNr"), c.Get("loopNr"), c.Get("holes"), c.Get("date"), c.Get("players"), null, null);
                return Results.Text(Json(new { function = "GetTeeTimes", start = c.Get("date") + "T00:00:00", end = c.Get("date") + "T23:59:59", error = new { code = 0, message = "" }, payload = new { times } }), "application/json; charset=utf-8");
            });
            Get(T + "GetCourseDetails", false, c =>
            {
                var k = S.CourseByNumber(c.Int("courseNumber")) ?? throw new ApiError(1201, "Onbekende baan");
                return new { Course = TeeCourse(k), Loops = k.Loops.Select(TeeLoop) };
            });
            Get(T + "GetCities", false, c => new { City = S.Seed.Cities.Where(x => Has(x.Name, c.Get("SearchTerm"))) });
            Get(T + "GetCitiesAndCourses", false, c => new
            {
                City = S.Seed.Cities.Where(x => Has(x.Name, c.Get("SearchTerm"))),
                Course = S.Courses.Where(k => Has(k.Name, c.Get("SearchTerm")) || Has(k.City, c.Get("SearchTerm"))).Select(TeeCourse)
            });
            Get(T + "GetPreviousCourses", true, c => new
            {
                Courses = S.Bookings.Where(b => b.MemberId == c.Me.Id).OrderByDescending(b => b.Start).Select(b => b.CourseNumber).Distinct().Select(S.CourseByNumber).Where(k => k != null).Select(TeeCourse)
            });
            Post("/api/teetime/post/1.0/PostTeeTime2", false, c =>
            {
                var course = S.CourseByNumber(c.Int("CourseNumber"));
                var booker = c.Body?["Booker"] as JsonObject;
                var others = (c.Body?["AdditionalPlayers"] as JsonArray ?? new JsonArray()).OfType<JsonObject>().ToList();
                if (course == null || !course.IsBookable || booker == null || !DateTimeOffset.TryParse(c.Get("DateTime"), out var when)) throw new ApiError(1202, "Deze starttijd is niet beschikbaar");
                // The course's wall-clock time, as the app searched it.
                var start = when.DateTime; start = start.AddTicks(-(start.Ticks % TimeSpan.TicksPerSecond));
                var loop = course.Loops.FirstOrDefault(l => l.LoopId == c.Int("LoopNumber1"));
                if (loop == null || start <= DateTime.Now || !Sheet(course, start).Contains(start)) throw new ApiError(1202, "Deze starttijd is niet beschikbaar");
                if (others.Count + 1 > FlightSize) throw new ApiError(3003, "Te veel spelers voor deze starttijd");
                if (string.IsNullOrWhiteSpace(Call.Str(booker["EmailAddress"])) || string.IsNullOrWhiteSpace(Call.Str(booker["PhoneNumber"]))) throw new ApiError(3002, "Telefoonnummer of e-mailadres ontbreekt");
                var types = others.Select(o => Call.Str(o["PlayerType"])).Append(Call.Str(booker["PlayerType"])).Select(t => int.TryParse(t, out var v) ? v : 0);
                if (course.AllowedPlayerTypes != 0 && types.Any(t => (t & course.AllowedPlayerTypes) == 0)) throw new ApiError(3005, "Verkeerde spelerscategorie");
                var memberId = int.TryParse(Call.Str(booker["MemberId"]), out var mid) ? mid : 0;
                if (memberId != 0 && S.Bookings.Any(b => b.MemberId == memberId && b.CourseNumber == course.CourseNumber && b.Start.Date == start.Date)) throw new ApiError(3007, "Je hebt op deze dag al een starttijd geboekt");
                if (FlightSize - Booked(course.CourseNumber, loop.LoopId, start) < others.Count + 1) throw new ApiError(3001, "Deze starttijd is al bezet");
                var b = new Booking { Id = S.NextId(), MemberId = memberId, CourseNumber = course.CourseNumber, Loop1 = loop.LoopId, Loop2 = c.Int("LoopNumber2"), Players = others.Count + 1, Holes = c.Int("Holes"), Start = start };
                b.FlightNumber = $"{course.CourseNumber}-{start:yyyyMMdd-HHmm}-{b.Id}";
                S.Bookings.Add(b);
                Mail(Call.Str(booker["EmailAddress"]), $"Bevestiging starttijd {course.Name} {start:dd-MM-yyyy HH:mm}", b.FlightNumber);
                return new { b.FlightNumber };
            });
        }
    }
}
