// Stand-in for the app's backend data: the in-memory state of the gateway API, seeded from seed.json.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace MideNex.StubServer;

public class Seed
{
    public List<KeyValue> Config; public int MinAppVersion; public SystemMessage SystemMessage;
    public List<Banner> Banners; public List<Country> Countries; public List<City> Cities;
    public List<Club> Clubs; public List<Course> Courses; public List<Member> Members;
    public List<EventLocation> Events; public CardTemplate CardTemplate; public List<TimelineItem> Timeline = new();
    public List<CardTemplate> CardTemplates = new();
}
public class KeyValue { public int Key; public string Value; }
public class SystemMessage { public int Id; public string Title, Text; }
public class Banner { public string SlotId, TargetUrl, Image; }
public class Country { public int Id; public string CountryName; }
public class City { public int Id; public string Name; }
public class CardTemplate { public string Id, Svg; }
public class EventLocation { public string Id, Name; public double Latitude, Longitude; public int Radius; public DateTime From, Until; }
public class Club
{
    public int Id; public int? CourseNumber; public string Name, City, Province, PhoneNumber, Website, EmailAddress, Description, CardTemplateId;
}
public class Course
{
    public int Id, ClubId, AllowedPlayerTypes, TeeInterval; public string Name, City, Address, Postalcode, LocalRules, FirstTeeTime, LastTeeTime;
    public double Latitude, Longitude, Fee, NineHolesFee, EighteenHolesFee; public bool IsBookable; public List<Loop> Loops;
    [JsonIgnore] public Club Club; public int CourseNumber => Club.CourseNumber ?? Id;
}
public class Loop
{
    public int Id, LoopId; public string Name; public bool CanPlayQualifying; public List<int> Parts;
    public List<int[]> Holes;      // par, stroke index, distance
    public List<double[]> Tees;    // tee, gender, course rating, slope rating
    [JsonIgnore] public List<Hole> H;
    public int Par => H.Sum(h => h.Par);
    /// <summary>The category index of a tee, as the app's TeeHelper numbers it: men 8 (white) to 12 (orange), women 13 (yellow) to 16 (orange).</summary>
    public static int CategoryIndex(int tee, int gender) => gender == 2 ? 12 + tee : 8 + tee;
    public static int TeeOf(int categoryIndex) => categoryIndex >= 13 ? categoryIndex - 12 : categoryIndex - 8;
    public double[] Rating(int categoryIndex) => Tees.FirstOrDefault(t => CategoryIndex((int)t[0], (int)t[1]) == categoryIndex);
}
public class Hole { public int Id, Par, StrokeIndex, Distance; }

public class Member
{
    public int Id, CynelixNumber, ClubId, Gender; public Guid Guid; public decimal Handicap;
    public string CardNumber, Initials, FirstName, Prefix, SurName, MaidenName, EmailAddress, PhoneNumber, MobileNumber,
        StreetName, HouseNumber, HouseNumberAddition, ZipCode, City, Province, Username, Password;
    public DateTime BirthDate, MemberSince; public bool Active = true;
    public List<int> Friends = new(), OtherClubs = new(); public List<Round> History = new();
    public Dictionary<int, bool> Preferences;
    [JsonIgnore] public bool Registered => Username != null;
    [JsonIgnore] public string FullName => string.Join(" ", new[] { FirstName, Prefix, SurName }.Where(s => !string.IsNullOrEmpty(s)));
    [JsonIgnore] public string LastName => string.Join(" ", new[] { Prefix, SurName }.Where(s => !string.IsNullOrEmpty(s)));
    [JsonIgnore] public List<int> MyCourses = new();
    [JsonIgnore] public List<(DateTime Date, decimal Handicap)> Mutations = new();
    [JsonIgnore] public bool CapApplied;   // whether the soft or hard cap held the last recomputed index
    [JsonIgnore] public List<MemberAward> Awards = new();
    [JsonIgnore] public List<string> Events = new();
    [JsonIgnore] public byte[] Photo; [JsonIgnore] public string PhotoType; [JsonIgnore] public int PhotoVersion;
}
/// <summary>One accepted qualifying round: the handicap index is computed from these.</summary>
public class Round { public DateTime Date; public string CourseName; public int AdjustedGross; public decimal Differential; public int CardId; public decimal IndexAfter; }
public class MemberAward { public int Id; public string Key; public DateTime Date; public Guid TimelineGuid; }

public class Card
{
    public int Id, MemberId, CourseId, LoopId, CategoryIndex, PlayingHandicap, Source, Status;
    public int? MarkerId, MarkingForId; public string CustomMarker, CardNumber, Remark, Comment;
    public bool IsQualifying, IsCompetition; public DateTime Date; public int[] Strokes;
    public decimal HandicapBefore, HandicapAfter; public decimal? Differential; public Guid TimelineGuid;
}
public class ForeignCard
{
    public int Id, MemberId, CountryId, Holes, Tee, SlopeRate, Par, Stableford; public int? MarkerId;
    public DateTime Date; public string CourseName, LoopName, CustomMarker; public decimal CourseRate, Differential; public bool IsQualifying;
}
public class Notification
{
    public int Id, MemberId, Type, ReferenceId, FromMemberId; public string Text, Content; public DateTime Date; public bool Read, Completed;
}
public class TimelineItem
{
    public int Id, MemberId, Type; public Guid Guid = Guid.NewGuid(); public DateTime Created = DateTime.UtcNow;
    public string Text, Content, ImageUrl; public List<int> Likes = new(); public List<Comment> Comments = new();
}
public class Comment { public int Id, MemberId; public string Message; public DateTime DateTime; }
public class Booking { public int Id, MemberId, CourseNumber, Loop1, Loop2, Players, Holes; public DateTime Start; public string FlightNumber; }

/// <summary>An error answered as HTTP 200 with IsSuccess false and this code (the client maps codes to exceptions).</summary>
public class ApiError : Exception
{
    public int Code; public Dictionary<string, object> Extra;
    public ApiError(int code, string message, Dictionary<string, object> extra = null) : base(message) { Code = code; Extra = extra; }
}

public partial class Store
{
    public Seed Seed;
    public List<Member> Members => Seed.Members;
    public List<Course> Courses => Seed.Courses;
    public List<Card> Cards = new(); public List<ForeignCard> ForeignCards = new();
    public List<Notification> Notifications = new(); public List<TimelineItem> Timeline = new(); public List<Booking> Bookings = new();
    public Dictionary<string, int> Sessions = new();                       // session token -> member id
    public Dictionary<string, DateTime> Bearers = new();                   // gateway token -> expiry
    public Dictionary<string, (string Kind, int MemberId, string Value)> Tokens = new(); // reset, username, login, activation
    int _nextId = 1000;
    public int NextId() => ++_nextId;

    public static readonly JsonSerializerOptions ReadOptions = new() { PropertyNameCaseInsensitive = true, IncludeFields = true, ReadCommentHandling = JsonCommentHandling.Skip };

    public Store(string seedFile)
    {
        Seed = JsonSerializer.Deserialize<Seed>(File.ReadAllText(seedFile), ReadOptions);
        foreach (var c in Courses)
        {
            c.Club = Seed.Clubs.First(cl => cl.Id == c.ClubId);
            foreach (var l in c.Loops.Where(l => l.Parts == null))
                l.H = l.Holes.Select((h, i) => new Hole { Id = l.Id * 100 + i + 1, Par = h[0], StrokeIndex = h[1], Distance = h[2] }).ToList();
            foreach (var l in c.Loops.Where(l => l.Parts != null))
                l.H = l.Parts.SelectMany(p => c.Loops.First(x => x.Id == p).H).ToList();
        }
        Timeline.AddRange(Seed.Timeline);
        foreach (var m in Members)
        {
            foreach (var f in m.Friends.ToList()) if (!MemberById(f).Friends.Contains(m.Id)) MemberById(f).Friends.Add(m.Id);
            m.Mutations.Add((m.MemberSince.ToUniversalTime(), m.Handicap));
            foreach (var r in m.History) r.Date = DateTime.SpecifyKind(r.Date, DateTimeKind.Utc);
            if (m.History.Count >= 3) RecomputeIndex(m, m.History.Max(r => r.Date));
            m.Preferences ??= Enumerable.Range(1, 12).ToDictionary(i => i, i => i is 1 or 2 or 3 or 4 or 9 or 12);
        }
    }

    public Member MemberById(int id) => Members.FirstOrDefault(m => m.Id == id);
    public Member Member(int id) => MemberById(id) ?? throw new ApiError(105, "Lid bestaat niet");
    public Course Course(int id) => Courses.FirstOrDefault(c => c.Id == id) ?? throw new ApiError(400, "Onbekende baan");
    public Course CourseByNumber(int nr) => Courses.FirstOrDefault(c => c.CourseNumber == nr);
    public Club Club(int id) => Seed.Clubs.FirstOrDefault(c => c.Id == id);

    public string NewToken() => Guid.NewGuid().ToString("N");
    public string NewSession(Member m) { var t = NewToken(); Sessions[t] = m.Id; return t; }

    public Notification Notify(int memberId, int type, string text, int referenceId = 0, string content = null, int from = 0)
    {
        var n = new Notification { Id = NextId(), MemberId = memberId, Type = type, Text = text, ReferenceId = referenceId, Content = content, FromMemberId = from, Date = DateTime.UtcNow };
        Notifications.Add(n);
        return n;
    }

    public TimelineItem Post(int memberId, int type, string text, object content, string imageUrl = null)
    {
        var t = new TimelineItem { Id = NextId(), MemberId = memberId, Type = type, Text = text, ImageUrl = imageUrl, Content = content == null ? null : JsonSerializer.Serialize(content) };
        Timeline.Add(t);
        return t;
    }

    public static string HandicapCategory(decimal h) => h <= 4.4m ? "1" : h <= 11.4m ? "2" : h <= 18.4m ? "3" : h <= 26.4m ? "4" : h <= 36m ? "5" : "6";
    public static string AgeCategory(Member m)
    {
        var age = DateTime.UtcNow.Year - m.BirthDate.Year - (DateTime.UtcNow.DayOfYear < m.BirthDate.DayOfYear ? 1 : 0);
        return age < 21 ? "Jeugd" : age >= 50 ? "Senior" : "Volwassen";
    }
    public static string Fmt(decimal d) => d.ToString("0.0", new System.Globalization.CultureInfo("nl-NL"));
}
