// Stand-in for the app's backend golf parts: clubs and courses, scorecards and their marker, the WHS handicap index,
// rankings, awards, events and the membership pass, computed from the in-memory state.
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace MideNex.StubServer
{
    public record HoleStat(Hole Hole, int Strokes, int PersonalPar, int Adjusted, int Stableford);

    public partial class Store
    {
        public (Course Course, Loop Loop) LoopOf(int loopId)
        {
            foreach (var c in Courses) foreach (var l in c.Loops) if (l.Id == loopId) return (c, l);
            throw new ApiError(400, "Onbekende lus");
        }

        /// <summary>WHS course handicap: index x slope / 113 + (course rating - par); half the index on a 9-holes loop.</summary>
        public static int PlayingHandicap(decimal index, double[] rating, Loop l) =>
            (int)Math.Round((l.H.Count <= 9 ? index / 2 : index) * (decimal)rating[3] / 113m + ((decimal)rating[2] - l.Par), MidpointRounding.AwayFromZero);

        /// <summary>Strokes received per hole (in loop order), handed out by stroke index; a plus handicap gives strokes back on the easiest holes.</summary>
        public static int[] Received(Loop l, int ph)
        {
            var n = l.H.Count; var rank = l.H.Select(h => l.H.Count(o => o.StrokeIndex < h.StrokeIndex)).ToArray();
            return rank.Select(r => ph >= 0 ? ph / n + (r < ph % n ? 1 : 0) : -((-ph) / n + (r >= n - (-ph) % n ? 1 : 0))).ToArray();
        }

        public List<HoleStat> Stats(Card k)
        {
            var l = LoopOf(k.LoopId).Loop; var rec = Received(l, k.PlayingHandicap);
            return l.H.Select((h, i) =>
            {
                int s = k.Strokes[i], pp = h.Par + rec[i];
                return new HoleStat(h, s, pp, s == 0 ? pp : Math.Min(s, pp + 2), s == 0 ? 0 : Math.Max(0, 2 + pp - s));
            }).ToList();
        }

        /// <summary>Handicap index after each accepted round: the average of the best 8 of the last 20 differentials
        /// (with fewer than 20 rounds, the WHS table of how many to use and the adjustment).</summary>
        public void RecomputeIndex(Member m, DateTime when)
        {
            var all = m.History.OrderBy(r => r.Date).ThenBy(r => r.CardId).ToList();
            var index = m.Handicap;
            for (var i = 0; i < all.Count; i++)
            {
                var last = all.Take(i + 1).TakeLast(20).ToList();
                if (last.Count >= 3)
                {
                    var (use, adj) = last.Count switch
                    {
                        3 => (1, -2.0m), 4 => (1, -1.0m), 5 => (1, 0m), 6 => (2, -1.0m), <= 8 => (2, 0m), <= 11 => (3, 0m),
                        <= 14 => (4, 0m), <= 16 => (5, 0m), <= 18 => (6, 0m), 19 => (7, 0m), _ => (8, 0m)
                    };
                    index = Math.Min(54m, Math.Round(last.OrderBy(r => r.Differential).Take(use).Average(r => r.Differential) + adj, 1, MidpointRounding.AwayFromZero));
                    // Capped by the low index of the 365 days before the round: more than 3.0 above it counts half (soft cap), at most 5.0 above it (hard cap).
                    var low = all.Take(i).Where(r => r.Date > all[i].Date.AddDays(-365)).Select(r => r.IndexAfter).DefaultIfEmpty(index).Min();
                    var capped = Math.Min(low + 5.0m, index > low + 3.0m ? Math.Round(low + 3.0m + (index - low - 3.0m) / 2, 1, MidpointRounding.AwayFromZero) : index);
                    m.CapApplied = capped != index; index = capped;
                }
                all[i].IndexAfter = index;
            }
            if (index != m.Handicap) { m.Handicap = index; m.Mutations.Add((when, index)); }
        }
    }

    public partial class Api
    {
        static decimal R1(decimal d) => Math.Round(d, 1, MidpointRounding.AwayFromZero);

        object CourseSummary(Course c) => new { c.Id, c.Name, c.Latitude, c.Longitude, c.City, ClubName = c.Club.Name, c.Club.PhoneNumber, c.Club.EmailAddress };

        object CategoryJson(Loop l, double[] t, Member m)
        {
            var ph = Store.PlayingHandicap(m.Handicap, t, l); var rec = Store.Received(l, ph); var index = Loop.CategoryIndex((int)t[0], (int)t[1]);
            return new
            {
                Id = l.Id * 100 + index, CategoryIndex = index, CourseRating = t[2], SlopeRating = (int)t[3], PlayingHandicap = ph, IsQualifying = l.CanPlayQualifying,
                Holes = l.H.Select((h, i) => HoleJson(h, i, h.Par + rec[i], false))
            };
        }
        static object HoleJson(Hole h, int i, int personalPar, bool played) =>
            new { h.Id, h.Par, SortOrder = i + 1, h.StrokeIndex, h.Distance, PersonalPar = personalPar, IsPlayed = played };

        object CourseJson(Course c, Member m) => new
        {
            c.Id, c.Name, c.Latitude, c.Longitude, c.City, ClubName = c.Club.Name, c.Club.PhoneNumber, c.Club.EmailAddress, c.LocalRules,
            Loops = c.Loops.Select(l => new
            {
                l.Id, l.LoopId, LoopType = l.H.Count > 9 ? 1 : 0, l.Name, l.CanPlayQualifying, Categories = l.Tees.Select(t => CategoryJson(l, t, m))
            })
        };

        object MyCourse(Member m, Course c) => new
        {
            c.ClubId, CourseId = c.Id, c.Name, c.CourseNumber,
            LastPlayedOn = S.Cards.Where(k => k.MemberId == m.Id && k.CourseId == c.Id && k.Status != 1).Select(k => (DateTime?)k.Date).Max()
        };

        object CardJson(Call c, Card k)
        {
            var (course, loop) = S.LoopOf(k.LoopId); var st = S.Stats(k); var m = S.MemberById(k.MemberId);
            var marker = k.MarkerId is int mid ? Summary(S.MemberById(mid))
                : string.IsNullOrEmpty(k.CustomMarker) ? null : new { Id = 0, FirstName = k.CustomMarker, LastName = "", FullName = k.CustomMarker };
            return new
            {
                k.Id, k.MemberId, Course = CourseSummary(course), LoopId = loop.Id, LoopName = loop.Name, Tee = Loop.TeeOf(k.CategoryIndex), TimelineGuid = k.TimelineGuid,
                k.IsQualifying, k.CardNumber, Marker = marker, MarkingFor = k.MarkingForId is int f ? Summary(S.MemberById(f)) : null, k.Source, k.Status, k.Date,
                Scores = st.Select((h, i) => new { Id = k.Id * 100 + i + 1, Hole = HoleJson(h.Hole, i, h.PersonalPar, h.Strokes > 0), NumberOfStrokes = h.Strokes, AdjustedStrokes = h.Strokes == 0 ? 0 : h.Adjusted, h.Stableford }),
                ScoresOfMarkee = Array.Empty<object>(), k.PlayingHandicap, HandicapBeforeScoreCard = k.HandicapBefore, ScoreDifferential = k.Differential ?? 0,
                k.IsCompetition, k.Remark, PCC = new Dictionary<string, object> { ["is_set"] = false, ["value"] = 0 }, ShareUrl = $"{c.Base}/media/share-{k.TimelineGuid}.png",
                HandicapAfterApproval = k.HandicapAfter, MemberSummary = new { m.Id, m.FullName, m.FirstName }, k.Comment,
                StablefordSum = st.Sum(h => h.Stableford), AdjustedGrossScore = st.Sum(h => h.Adjusted), StrokeSum = st.Sum(h => h.Strokes)
            };
        }

        Card OwnCard(Call c, int id) => S.Cards.FirstOrDefault(k => k.Id == id && k.MemberId == c.Me.Id) ?? throw new ApiError(204, "Scorekaart niet gevonden");

        /// <summary>A card that is done: an accepted qualifying card gets its score differential and recomputes the member's index;
        /// every finished card goes on the timeline and may earn awards.</summary>
        void Finish(Call c, Card k)
        {
            var m = S.Member(k.MemberId); var (course, loop) = S.LoopOf(k.LoopId); var st = S.Stats(k);
            k.HandicapAfter = m.Handicap;
            if (k.IsQualifying && k.Status == 4)
            {
                var t = loop.Rating(k.CategoryIndex); var ags = st.Sum(h => h.Adjusted);
                var diff = ((decimal)ags - (decimal)t[2]) * 113m / (decimal)t[3];
                k.Differential = R1(loop.H.Count <= 9 ? diff * 2 : diff);   // a 9-holes round counts as twice its differential
                m.History.Add(new Round { Date = k.Date, CourseName = course.Name, AdjustedGross = ags, Differential = k.Differential.Value, CardId = k.Id });
                S.RecomputeIndex(m, DateTime.UtcNow);
                k.HandicapAfter = m.Handicap;
            }
            string Count(int n, string one, string more) => n == 0 ? null : $"Ik heb *{n} {(n == 1 ? one : more)}* gemaakt";
            var item = S.Post(m.Id, 3, $"{m.FirstName} speelde een ronde op {course.Name}", new
            {
                Handicap = k.IsQualifying ? $"Mijn handicap wordt *{Store.Fmt(k.HandicapAfter)}*" : null,
                Achievements = new
                {
                    Birdies = Count(st.Count(h => h.Strokes > 1 && h.Hole.Par - h.Strokes == 1), "birdie", "birdies"),
                    Eagles = Count(st.Count(h => h.Strokes > 1 && h.Hole.Par - h.Strokes == 2), "eagle", "eagles"),
                    Albatrosses = Count(st.Count(h => h.Strokes > 1 && h.Hole.Par - h.Strokes == 3), "albatros", "albatrossen"),
                    HoleInOnes = Count(st.Count(h => h.Strokes == 1), "hole-in-one", "hole-in-one's")
                }
            });
            k.TimelineGuid = item.Guid;
            CheckAwards(c, m);
        }

        void MapGolf()
        {
            Get("/api/club/1.0/GetClub", true, c => new { Club = S.Club(c.Int("Id")) ?? throw new ApiError(400, "Onbekende club") });
            const string C = "/api/course/1.0/";
            Get(C + "GetCourses", true, c => new { Course = S.Courses.Select(CourseSummary) });
            Get(C + "GetLatestCourses", true, c => new
            {
                Course = S.Cards.Where(k => k.MemberId == c.Me.Id).OrderByDescending(k => k.Date).Select(k => k.CourseId).Distinct().Select(id => CourseSummary(S.Course(id)))
            });
            Get(C + "GetCourse", true, c => new { Course = CourseJson(S.Course(c.Int("Id")), c.Me) });
            Get(C + "GetCourseInformation", true, c =>
            {
                var k = S.Course(c.Int("Id"));
                return new { CourseInfo = new { k.Name, Phone = k.Club.PhoneNumber, k.Club.EmailAddress, k.Club.Description } };
            });
            Get(C + "SearchCourses", true, c => new
            {
                Courses = S.Courses.Where(k => Has(k.Name, c.Get("SearchTerm")) || Has(k.City, c.Get("SearchTerm")) || Has(k.Club.Name, c.Get("SearchTerm")))
                    .Select(k => new { CourseId = k.Id, k.Name, IsAdded = c.Me.MyCourses.Contains(k.Id) || k.ClubId == c.Me.ClubId, k.City, k.CourseNumber })
            });
            Post(C + "AddCourseToMyCourses", true, c =>
            {
                var k = S.Course(c.Int("courseId"));
                if (!c.Me.MyCourses.Contains(k.Id)) c.Me.MyCourses.Add(k.Id);
                return new { };
            });
            Delete(C + "RemoveCourseFromMyCourses", true, c => { c.Me.MyCourses.Remove(c.Int("courseId")); return new { }; });
            Get(C + "GetMyCourses", true, c =>
            {
                var home = S.Courses.FirstOrDefault(k => k.ClubId == c.Me.ClubId);
                return new { HomeCourse = home == null ? null : MyCourse(c.Me, home), OtherCourses = c.Me.MyCourses.Where(id => id != home?.Id).Select(id => MyCourse(c.Me, S.Course(id))) };
            });
            Get(C + "GetCountries", false, c => new { Countries = S.Seed.Countries.Where(k => Has(k.CountryName, c.Get("Searchterm"))) });

            const string H = "/api/handicap/1.0/";
            Get(H + "GetHandicap", true, c => new { Handicap = c.Me.Handicap });
            Get(H + "GetHandicapHistory", true, c => new
            {
                CurrentHandicap = c.Me.Handicap, HandicapMutations = c.Me.Mutations.Select(x => new { Date = U(x.Date), x.Handicap })
            });

            const string SC = "/api/score/1.0/";
            Get(SC + "GetHandicapIndexSummary", true, c =>
            {
                var last = c.Me.History.OrderByDescending(r => r.Date).ThenByDescending(r => r.CardId).Take(20).ToList();
                var used = last.Count < 3 ? new List<Round>() : last.OrderBy(r => r.Differential).Take(last.Count switch { <= 5 => 1, <= 8 => 2, <= 11 => 3, <= 14 => 4, <= 16 => 5, <= 18 => 6, 19 => 7, _ => 8 }).ToList();
                var year = c.Me.History.Where(r => r.Date > DateTime.UtcNow.AddDays(-365)).Select(r => r.IndexAfter).DefaultIfEmpty(c.Me.Handicap).Min();
                return new Dictionary<string, object>
                {
                    ["HandicapIndex"] = c.Me.Handicap, ["LowHandicapIndex"] = new Dictionary<string, object> { ["value"] = Math.Min(year, c.Me.Handicap), ["is_set"] = true },
                    ["is_cap_applied"] = c.Me.CapApplied,
                    ["HandicapSummary"] = last.Select(r => new Dictionary<string, object>
                    {
                        ["ScoreCardId"] = r.CardId, ["IsUsedInCalculation"] = used.Contains(r), ["Date"] = U(r.Date), ["CourseName"] = r.CourseName,
                        ["ScoreDifferential"] = r.Differential, ["adjusted_gross_score"] = r.AdjustedGross, ["PCC"] = "0", ["handicap_index"] = r.IndexAfter, ["IsExceptional"] = false
                    })
                };
            });
            Get(SC + "GetScoringRecord", true, c => Results.Text(ScoringRecord(c), "image/svg+xml"));
            Get(SC + "GetQualifying", true, c =>
            {
                var reason = c.Me.ClubId == 0 ? 7 : S.Cards.Any(k => k.MemberId == c.Me.Id && k.IsQualifying && k.Status == 1) ? 32 : 0;
                return new { CanPlayQualifying = reason == 0, CanPlayQualifyingWithoutMarker = false, Reason = reason, QualifyingStatus = reason };
            });
            Get(SC + "CheckActiveScoreCard", true, c =>
            {
                var k = S.Cards.Where(x => x.MemberId == c.Me.Id && x.Status == 1).OrderByDescending(x => x.Id).FirstOrDefault() ?? throw new ApiError(204, "Scorecard not found");
                return new { ScorecardId = k.Id, k.IsQualifying, ScorecardStatus = k.Status };
            });
            Get(SC + "GetScoreCard", true, c =>
            {
                var k = S.Cards.FirstOrDefault(x => x.Id == c.Int("Id") && (x.MemberId == c.Me.Id || x.MarkerId == c.Me.Id || x.MarkingForId == c.Me.Id))
                        ?? throw new ApiError(204, "Scorekaart niet gevonden");
                return new { ScoreCard = CardJson(c, k) };
            });
            Get(SC + "GetScoreCards", true, c => new { ScoreCards = S.Cards.Where(k => k.MemberId == c.Me.Id && k.Status != 1).OrderByDescending(k => k.Date).Select(k => CardJson(c, k)) });
            Post(SC + "CreateScoreCard", true, c =>
            {
                var (course, loop) = S.LoopOf(c.Int("LoopId"));
                var cat = c.Int("CategoryNumber"); var rating = loop.Rating(cat) ?? throw new ApiError(400, "Deze tee is niet beschikbaar op deze lus");
                var open = S.Cards.FirstOrDefault(k => k.MemberId == c.Me.Id && k.Status == 1);
                if (open != null) throw new ApiError(202, "Open Score Card", new() { ["ScoreCardId"] = open.Id });
                var date = DateTimeOffset.TryParse(c.Get("Date"), out var d) ? d.UtcDateTime : DateTime.UtcNow;
                if (date > DateTime.UtcNow.AddDays(1)) throw new ApiError(207, "Ongeldige datum");
                var qualifying = c.Bool("IsQualifying");
                var markerId = c.IntOrNull("MarkerId");
                if (qualifying)
                {
                    if (!loop.CanPlayQualifying || c.Me.ClubId == 0) throw new ApiError(400, "Op deze lus kan geen qualifying kaart worden gespeeld");
                    if (markerId == null || markerId == c.Me.Id || S.MemberById(markerId.Value) == null) throw new ApiError(400, "Een qualifying kaart heeft een marker nodig");
                    if (S.Cards.Any(k => k.MemberId == c.Me.Id && k.IsQualifying && k.Status == 3)) throw new ApiError(211, "Er wacht nog een scorekaart op goedkeuring");
                    if (loop.H.Count <= 9 && S.Cards.Count(k => k.MemberId == c.Me.Id && k.IsQualifying && k.Status != 99 && k.Date.Date == date.Date && S.LoopOf(k.LoopId).Loop.H.Count <= 9) >= 2)
                        throw new ApiError(208, "Niet meer dan twee 9-holes kaarten op een dag");
                }
                var card = new Card
                {
                    Id = S.NextId(), MemberId = c.Me.Id, CourseId = course.Id, LoopId = loop.Id, CategoryIndex = cat, IsQualifying = qualifying,
                    IsCompetition = c.Bool("IsCompetition"), Remark = c.Get("Remarks"), MarkerId = markerId, CustomMarker = c.Get("CustomMarker"),
                    MarkingForId = c.IntOrNull("MarkingForId"), CardNumber = c.Get("CardNumber"), Source = c.Int("Source"), Status = 1, Date = date,
                    Strokes = new int[loop.H.Count], PlayingHandicap = Store.PlayingHandicap(c.Me.Handicap, rating, loop), HandicapBefore = c.Me.Handicap, HandicapAfter = c.Me.Handicap
                };
                S.Cards.Add(card);
                return new { ScoreCard = CardJson(c, card), ScoreCardId = card.Id };
            });
            Post(SC + "UpdateScoreCard", true, c =>
            {
                var k = OwnCard(c, c.Int("Id"));
                // A changed marker (Marker.Id of the posted card): a card waiting for approval goes to the new marker.
                if (int.TryParse(Call.Str(c.Body?["Marker"]?["Id"]), out var newMarker) && newMarker > 0 && newMarker != k.MarkerId && (k.Status == 1 || k.Status == 3))
                {
                    k.MarkerId = S.Member(newMarker).Id;
                    if (k.Status == 3)
                    {
                        foreach (var n in S.Notifications.Where(n => n.Type == 1 && n.ReferenceId == k.Id)) n.Completed = true;
                        S.Notify(k.MarkerId.Value, 1, $"{c.Me.FullName} vraagt je de scorekaart van {S.Course(k.CourseId).Name} ({k.Date:dd-MM-yyyy}) goed te keuren", k.Id, from: c.Me.Id);
                        return new { ScoreCard = CardJson(c, k) };
                    }
                }
                if (k.Status == 3) throw new ApiError(211, "De scorekaart wacht op goedkeuring");
                if (k.Status != 1 && k.Status != 5) throw new ApiError(403, "Deze scorekaart kan niet meer worden gewijzigd");
                var loop = S.LoopOf(k.LoopId).Loop;
                foreach (var s in (c.Body?["Scores"] as JsonArray) ?? new JsonArray())
                {
                    var i = loop.H.FindIndex(h => h.Id.ToString() == Call.Str(s?["Hole"]?["Id"]));
                    if (i < 0 && int.TryParse(Call.Str(s?["Id"]), out var sid) && sid / 100 == k.Id) i = sid % 100 - 1;
                    if (i >= 0 && i < k.Strokes.Length && int.TryParse(Call.Str(s["NumberOfStrokes"]), out var n)) k.Strokes[i] = Math.Max(0, n);
                }
                if (c.Get("Remark") != null) k.Remark = c.Get("Remark");
                var status = c.Int("Status");
                if (status == 3)
                {
                    if (!k.IsQualifying || k.MarkerId == null) throw new ApiError(400, "Alleen een qualifying kaart met marker gaat ter goedkeuring");
                    foreach (var n in S.Notifications.Where(n => (n.Type == 1 || n.Type == 2) && n.ReferenceId == k.Id)) n.Completed = true;
                    k.Status = 3; k.Comment = null;
                    S.Notify(k.MarkerId.Value, 1, $"{c.Me.FullName} vraagt je de scorekaart van {S.Course(k.CourseId).Name} ({k.Date:dd-MM-yyyy}) goed te keuren", k.Id, from: c.Me.Id);
                }
                else if (status == 2) { k.Status = k.IsQualifying ? throw new ApiError(400, "Een qualifying kaart gaat naar de marker") : 2; Finish(c, k); }
                else if (status == 99) k.Status = 99;
                return new { ScoreCard = CardJson(c, k) };
            });
            Delete(SC + "DeleteNonQualifyingScorecard", true, c =>
            {
                var k = OwnCard(c, c.Int("ScorecardId"));
                if (k.IsQualifying) throw new ApiError(403, "Een qualifying kaart kan niet worden verwijderd");
                S.Cards.Remove(k);
                S.Timeline.RemoveAll(t => t.Guid == k.TimelineGuid);
                return new { };
            });
            Post(SC + "ChangeScoreCardStatus", true, c =>
            {
                var k = S.Cards.FirstOrDefault(x => x.Id == c.Int("Id") && x.MarkerId == c.Me.Id) ?? throw new ApiError(204, "Scorekaart niet gevonden");
                if (k.Status != 3) throw new ApiError(403, "Deze scorekaart wacht niet op goedkeuring");
                foreach (var n in S.Notifications.Where(n => n.Type == 1 && n.ReferenceId == k.Id)) n.Completed = true;
                var course = S.Course(k.CourseId).Name;
                if (c.Int("StatusNumber") == 4)
                {
                    k.Status = 4; k.Comment = c.Get("Comment");
                    Finish(c, k);
                    S.Notify(k.MemberId, 3, $"{c.Me.FullName} heeft je scorekaart van {course} goedgekeurd", k.Id, from: c.Me.Id);
                }
                else if (c.Int("StatusNumber") == 5)
                {
                    k.Status = 5; k.Comment = c.Get("Comment");
                    S.Notify(k.MemberId, 2, $"{c.Me.FullName} heeft je scorekaart van {course} afgekeurd" + (string.IsNullOrWhiteSpace(k.Comment) ? "" : $": {k.Comment}"), k.Id, from: c.Me.Id);
                }
                else throw new ApiError(400, "Onbekende status");
                return new { };
            });
            Post(SC + "CreateForeignScorecard", true, c =>
            {
                int holes = c.Int("Holes"), par = c.Int("Par"), stb = c.Int("Stableford"), slope = c.Int("SlopeRate");
                if (holes != 9 && holes != 18) throw new ApiError(400, "Aantal holes moet 9 of 18 zijn");
                if (par < holes * 3 || par > holes * 5) throw new ApiError(936, "Par past niet bij het aantal holes");
                if (stb < 0 || stb > holes * 5) throw new ApiError(937, "Stableford is foutief");
                if (slope < 55 || slope > 155) throw new ApiError(400, "Ongeldige slope rating");
                var f = new ForeignCard
                {
                    Id = S.NextId(), MemberId = c.Me.Id, Date = DateTime.TryParse(c.Get("Date"), out var d) ? DateTime.SpecifyKind(d, DateTimeKind.Utc) : DateTime.UtcNow.Date,
                    CountryId = c.Int("CountryId"), CourseName = c.Get("CourseName"), LoopName = c.Get("LoopName"), Holes = holes, Tee = c.Int("Tee"), CourseRate = c.Dec("CourseRate"),
                    SlopeRate = slope, Par = par, Stableford = stb, MarkerId = c.IntOrNull("MarkerId"), IsQualifying = c.Bool("IsQualifying"), CustomMarker = c.Get("CustomMarker")
                };
                if (f.IsQualifying && S.MemberById(f.MarkerId ?? 0) == null && string.IsNullOrWhiteSpace(f.CustomMarker)) throw new ApiError(904, "Een qualifying kaart heeft een marker nodig");
                S.ForeignCards.Add(f);
                if (f.IsQualifying)
                {
                    // Stableford to adjusted gross: par + course handicap + 2 points per hole - points.
                    var index = holes == 9 ? c.Me.Handicap / 2 : c.Me.Handicap;
                    var ch = Math.Round(index * slope / 113m + (f.CourseRate - par), MidpointRounding.AwayFromZero);
                    var ags = (int)(par + ch + 2 * holes - stb);
                    f.Differential = R1((ags - f.CourseRate) * 113m / slope * (holes == 9 ? 2 : 1));
                    c.Me.History.Add(new Round { Date = f.Date, CourseName = f.CourseName, AdjustedGross = ags, Differential = f.Differential, CardId = f.Id });
                    S.RecomputeIndex(c.Me, DateTime.UtcNow);
                }
                var country = S.Seed.Countries.FirstOrDefault(x => x.Id == f.CountryId)?.CountryName;
                var item = S.Post(c.Me.Id, 3, $"{c.Me.FirstName} speelde een ronde op {f.CourseName}{(country == null ? "" : $" ({country})")}",
                    new { Handicap = f.IsQualifying ? $"Mijn handicap wordt *{Store.Fmt(c.Me.Handicap)}*" : null });
                CheckAwards(c, c.Me);
                return new { Handicap = c.Me.Handicap, TimeLineGuid = item.Guid.ToString() };
            });

            const string AC = "/api/achievement/1.0/";
            Get(AC + "GetHandicapRanking", true, c => new { HandicapRanking = Ranking(c, m => -m.Handicap, true) });
            Get(AC + "GetBirdieRanking", true, c => new { BirdieRanking = Ranking(c, m => BirdiePoints(m).Points, false) });
            Get(AC + "GetAwards", true, c =>
            {
                var m = c.IntOrNull("MemberId") is int id ? S.Member(id) : c.Me;
                return new { Shelfs = Shelves(m).Select(s => new { s.Title, MotivationText = s.Motivation, s.Type, Awards = s.Awards.Select(a => AwardJson(c, m, s.Type, a)) }) };
            });
            Get(AC + "GetEventLocations", true, c => new { EventLocations = S.Seed.Events.Select(e => new { e.Id, e.Name, e.Latitude, e.Longitude, e.Radius, From = U(e.From), Until = U(e.Until) }) });
            Get(AC + "CheckEventAwardByLocation", true, c =>
            {
                double lat = (double)c.Dec("Latitude"), lon = (double)c.Dec("Longitude");
                var here = S.Seed.Events.Where(e => e.From <= DateTime.UtcNow && e.Until >= DateTime.UtcNow && Distance(lat, lon, e.Latitude, e.Longitude) <= e.Radius).ToList();
                var result = here.Select(e =>
                {
                    var isNew = !c.Me.Events.Contains(e.Id);
                    if (isNew) c.Me.Events.Add(e.Id);
                    return new { EventId = e.Id, HasAward = true, IsAwarded = isNew };
                }).ToList();
                if (result.Any(r => r.IsAwarded)) CheckAwards(c, c.Me);
                return new { Event = result };
            });

            Get("/Media_MideNex_API/rest/Banner/1.0/GetBanner", true, c =>
            {
                var b = S.Seed.Banners.FirstOrDefault(x => x.SlotId.Equals(c.Get("SlotId") ?? "", StringComparison.OrdinalIgnoreCase));
                return new { TargetUrl = b?.TargetUrl, BannerUrl = b == null ? null : $"{c.Base}/media/{b.Image}.png" };
            });

            const string MC = "/api/membercard/1.0/";
            Get(MC + "GetCard", true, c =>
            {
                if (!c.Me.Active) throw new ApiError(1003, "De pas kan niet worden getoond");
                // A pass for each club the member belongs to (the home club first), in the club's own template.
                var cards = new[] { c.Me.ClubId }.Concat(c.Me.OtherClubs).Select(S.Club).Select(club => (club, tpl: S.Seed.CardTemplates.FirstOrDefault(t => t.Id == club.CardTemplateId) ?? S.Seed.CardTemplate)).ToList();
                var cached = (c.Get("Hash") ?? "0").Split(',');
                return new { Cards = cards.Select(k => new { TemplateId = k.tpl.Id, Fields = CardFields(c.Me, k.club) }), Templates = cards.Select(k => k.tpl).Distinct().Where(t => !cached.Contains(t.Id)) };
            });
            Get(MC + "GetCardIMG", true, c => Results.Text(CardSvg(c.Me), "image/svg+xml"));
            Get(MC + "GetCardBase64IMG", true, c => new { CardBase64 = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(CardSvg(c.Me))) });
        }

        // ---------------------------------------------------------------- rankings, awards, membership pass

        (int Points, int Birdies, int Eagles, int Albatrosses) BirdiePoints(Member m)
        {
            // Net birdie 1 point, net eagle 2, net albatross 5; this month's accepted qualifying cards only.
            var now = DateTime.UtcNow;
            var holes = S.Cards.Where(k => k.MemberId == m.Id && k.IsQualifying && k.Status == 4 && k.Date.Year == now.Year && k.Date.Month == now.Month)
                .SelectMany(S.Stats).Where(h => h.Strokes > 0).Select(h => h.PersonalPar - h.Strokes).ToList();
            int b = holes.Count(d => d == 1), e = holes.Count(d => d == 2), a = holes.Count(d => d >= 3);
            return (b + 2 * e + 5 * a, b, e, a);
        }

        /// <summary>Rank of the member in each group (higher score ranks first); the friends list shows the score in Handicap.</summary>
        object Ranking(Call c, Func<Member, decimal> score, bool handicap)
        {
            var me = c.Me; var all = S.Members.Where(m => m.Active).ToList(); var mine = score(me);
            object Rank(Func<Member, bool> group) { var g = all.Where(group).ToList(); return new { Rank = 1 + g.Count(m => score(m) > mine), Total = g.Count }; }
            var friends = all.Where(m => m == me || me.Friends.Contains(m.Id)).ToList();
            var r = new Dictionary<string, object>
            {
                ["Friends"] = Rank(friends.Contains), ["Overall"] = Rank(m => true), ["Club"] = Rank(m => m.ClubId == me.ClubId),
                ["AgeCategory"] = Rank(m => Store.AgeCategory(m) == Store.AgeCategory(me)), ["City"] = Rank(m => m.City == me.City), ["Province"] = Rank(m => m.Province == me.Province),
                ["HandicapCategory"] = Rank(m => Store.HandicapCategory(m.Handicap) == Store.HandicapCategory(me.Handicap)),
                ["RankingInFriends"] = friends.OrderByDescending(score).Select(m => new
                {
                    MemberId = (int?)m.Id, Rank = (int?)(1 + friends.Count(o => score(o) > score(m))), m.FirstName, PhotoUrl = PhotoUrl(c, m), Handicap = handicap ? m.Handicap : score(m)
                })
            };
            if (handicap) r["Handicap"] = me.Handicap;
            else { var p = BirdiePoints(me); r["NumberOfBirdies"] = p.Birdies; r["NumberOfEagles"] = p.Eagles; r["NumberOfAlbatrosses"] = p.Albatrosses; r["TotalScore"] = p.Points; }
            return r;
        }

        public record AwardRow(int Id, string Key, int Type, int Threshold, int Counter, bool Awarded, string Title);
        public record Shelf(int Type, string Title, string Motivation, List<AwardRow> Awards);

        /// <summary>The award shelves of this year, counted from the member's finished and accepted cards.</summary>
        List<Shelf> Shelves(Member m)
        {
            var year = DateTime.UtcNow.Year;
            var cards = S.Cards.Where(k => k.MemberId == m.Id && (k.Status == 2 || k.Status == 4) && k.Date.Year == year).ToList();
            var st = cards.Select(k => (Card: k, H: S.Stats(k))).ToList();
            var full = st.Where(x => x.H.All(h => h.Strokes > 0)).ToList();
            int Gross(int d) => st.Sum(x => x.H.Count(h => h.Strokes > 1 && h.Hole.Par - h.Strokes == d));
            var shelves = new List<Shelf>();
            string[] tiers = { "brons", "zilver", "goud" };
            void Tiered(int shelf, string title, int counter, int[] limits, string unit)
            {
                var rows = limits.Select((t, i) => new AwardRow(shelf * 10 + i + 1, $"{shelf}-{i + 1}", i + 1, t, counter, counter >= t, $"*{t}* {unit} ({tiers[i]})")).ToList();
                var next = rows.FirstOrDefault(a => !a.Awarded);
                shelves.Add(new Shelf(shelf, title, next == null ? "Alle awards behaald!" : $"Nog {next.Threshold - counter} {unit} voor {tiers[next.Type - 1]}", rows));
            }
            Tiered(1, "Gespeelde rondes", cards.Count + S.ForeignCards.Count(f => f.MemberId == m.Id && f.Date.Year == year), new[] { 5, 10, 25 }, "rondes");
            Tiered(2, "Gemaakte birdies", Gross(1), new[] { 5, 20, 50 }, "birdies");
            Tiered(3, "Gemaakte eagles", Gross(2), new[] { 1, 3, 10 }, "eagles");
            AwardRow Score(int shelf, int holes, bool best, int threshold, string unit)
            {
                var values = full.Where(x => x.H.Count == holes).Select(x => best ? x.H.Sum(h => h.Stableford) : x.H.Sum(h => h.Strokes)).ToList();
                var counter = values.Count == 0 ? 0 : best ? values.Max() : values.Min();
                return new AwardRow(shelf * 10 + (holes == 9 ? 4 : 5), $"{shelf}-{holes}", holes == 9 ? 4 : 5, threshold, counter, values.Count > 0 && counter >= threshold, $"*{counter}* {unit} op een {holes} holes baan");
            }
            shelves.Add(new Shelf(4, "Stableford highscore", "Je beste stablefordscore van dit jaar", new() { Score(4, 9, true, 18, "punten"), Score(4, 18, true, 36, "punten") }));
            shelves.Add(new Shelf(5, "Minste aantal slagen", "Je laagste aantal slagen van dit jaar", new() { Score(5, 9, false, 0, "slagen"), Score(5, 18, false, 0, "slagen") }));
            shelves.Add(new Shelf(6, "Verschillende banen bespeeld", "Speel op nieuwe banen voor meer awards",
                st.GroupBy(x => x.Card.CourseId).Select(g => new AwardRow(6000 + g.Key, $"6-{g.Key}", 6, 1, g.Count(), true, S.Course(g.Key).Name)).ToList()));
            var start = m.Mutations.Where(x => x.Date.Year < year).Select(x => x.Handicap).DefaultIfEmpty(m.Mutations.First().Handicap).Last();
            Tiered(7, "Handicap verbetering", start <= 0 ? 0 : (int)Math.Max(0, Math.Round((start - m.Handicap) / start * 100)), new[] { 5, 10, 20 }, "% verbetering");
            shelves.Add(new Shelf(8, "Golf events - Ik was erbij!", "Bezoek een golfevenement",
                S.Seed.Events.Select((e, i) => (e, i)).Where(x => m.Events.Contains(x.e.Id)).Select(x => new AwardRow(8000 + x.i, $"8-{x.e.Id}", 7, x.e.From.Year, x.e.From.Year, true, x.e.Name)).ToList()));
            var aces = st.Sum(x => x.H.Count(h => h.Strokes == 1));
            shelves.Add(new Shelf(9, "Hole in one", "Sla een hole in one", new() { new AwardRow(91, "9-1", 8, 1, aces, aces > 0, "Hole in one") }));
            return shelves;
        }

        /// <summary>Newly earned awards are recorded once, with a notification and a timeline item.</summary>
        void CheckAwards(Call c, Member m)
        {
            foreach (var s in Shelves(m)) foreach (var a in s.Awards.Where(a => a.Awarded && m.Awards.All(x => x.Key != a.Key)))
            {
                var item = S.Post(m.Id, 2, $"{m.FirstName} heeft een award gewonnen: {s.Title} - {a.Title.Replace("*", "")}", new { Id = a.Id, ShelfType = s.Type, AwardType = a.Type },
                    $"{c.Base}/media/award-{s.Type}-{a.Type}.png");
                var ma = new MemberAward { Id = S.NextId(), Key = a.Key, Date = DateTime.UtcNow, TimelineGuid = item.Guid };
                m.Awards.Add(ma);
                S.Notify(m.Id, 8, $"Gefeliciteerd! Je hebt een award gewonnen: {s.Title}", ma.Id);
            }
        }

        object AwardJson(Call c, Member m, int shelf, AwardRow a)
        {
            var ma = m.Awards.FirstOrDefault(x => x.Key == a.Key);
            var img = $"{c.Base}/media/award-{shelf}-{a.Type}";
            return new
            {
                a.Id, a.Type, ShelfType = shelf, a.Awarded, a.Threshold, a.Counter, MemberAwardId = ma?.Id, ShelfImageURL = img + ".png", ShelfEmptyImageURL = img + "-leeg.png",
                AwardImageURL = img + "-groot.png", a.Title, Date = ma?.Date ?? new DateTime(DateTime.UtcNow.Year, 1, 1, 0, 0, 0, DateTimeKind.Utc),
                InformationText = a.Awarded ? $"Behaald door {m.FirstName}" : "Nog niet behaald", AwardDescription = a.Title.Replace("*", ""),
                TimelineGuid = ma?.TimelineGuid ?? Guid.Empty, ShareUrl = ma == null ? null : $"{c.Base}/media/share-{ma.TimelineGuid}.png"
            };
        }

        static double Distance(double lat1, double lon1, double lat2, double lon2)
        {
            double R(double x) => x * Math.PI / 180; var dLat = R(lat2 - lat1); var dLon = R(lon2 - lon1);
            var a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(R(lat1)) * Math.Cos(R(lat2)) * Math.Sin(dLon / 2) * Math.Sin(dLon / 2);
            return 6371000 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }

        object CardFields(Member m, Club club)
        {
            object F(string name, string value, string type) => new { Name = name, Data = new { Value = value, Type = type } };
            var fields = new List<object>
            {
                F("name", m.FullName, "Text"), F("number", $"Lidnummer {m.CynelixNumber}", "Text"), F("club", club?.Name, "Text"), F("barcode", m.CardNumber, "Barcode")
            };
            // The home club's pass shows the handicap; a club with its own pass design has the member's GSN as QR code.
            if (club?.CardTemplateId == null) fields.Insert(3, F("handicap", $"Handicap {Store.Fmt(m.Handicap)}", "Text"));
            else fields.Add(F("qrcode", Gsn(m), "Qrcode"));
            return fields;
        }

        /// <summary>The pass as one image: the template with each field written as text.</summary>
        string CardSvg(Member m)
        {
            var doc = XDocument.Parse(S.Seed.CardTemplate.Svg); var ns = doc.Root.Name.Namespace;
            var values = new Dictionary<string, string> { ["name"] = m.FullName, ["number"] = $"Lidnummer {m.CynelixNumber}", ["club"] = S.Club(m.ClubId)?.Name, ["handicap"] = $"Handicap {Store.Fmt(m.Handicap)}", ["barcode"] = m.CardNumber };
            foreach (var g in doc.Root.Elements(ns + "g").ToList())
                if (values.TryGetValue((string)g.Attribute("id") ?? "", out var v)) g.ReplaceWith(new XElement(ns + "text", g.Attributes().Where(a => !a.Name.LocalName.StartsWith("data-")), v));
            return doc.ToString();
        }

        /// <summary>The scoring record (the last 20 rounds and which count for the index) as an SVG image.</summary>
        string ScoringRecord(Call c)
        {
            var scale = c.Dec("scale") > 0 ? c.Dec("scale") : 1; var large = c.Get("imagesize") == "large";
            var rows = c.Me.History.OrderByDescending(r => r.Date).Take(20).ToList();
            var used = rows.OrderBy(r => r.Differential).Take(rows.Count < 3 ? 0 : rows.Count switch { <= 5 => 1, <= 8 => 2, <= 11 => 3, <= 14 => 4, <= 16 => 5, <= 18 => 6, 19 => 7, _ => 8 }).ToList();
            XNamespace ns = "http://www.w3.org/2000/svg"; var w = (large ? 800 : 500); var h = 60 + 24 * rows.Count;
            var svg = new XElement(ns + "svg", new XAttribute("width", (int)(w * scale)), new XAttribute("height", (int)(h * scale)), new XAttribute("viewBox", $"0 0 {w} {h}"),
                new XElement(ns + "text", new XAttribute("x", 10), new XAttribute("y", 30), $"{c.Me.FullName} - handicap {Store.Fmt(c.Me.Handicap)}"),
                rows.Select((r, i) => new XElement(ns + "text", new XAttribute("x", 10), new XAttribute("y", 60 + 24 * i), new XAttribute("font-weight", used.Contains(r) ? "bold" : "normal"),
                    $"{r.Date:dd-MM-yyyy}  {r.CourseName}  {r.AdjustedGross}  {Store.Fmt(r.Differential)}" + (c.Get("imagetype") == "enhanced" ? $"  -> {Store.Fmt(r.IndexAfter)}" : ""))));
            return svg.ToString();
        }
    }
}
