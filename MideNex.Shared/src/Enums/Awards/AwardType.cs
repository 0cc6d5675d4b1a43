namespace MideNex.Shared.Enums.Awards
{
    /// <summary>
    /// One numbering mixes medal levels (1–3) with award kinds (4–9).
    /// </summary>
    public enum AwardType
    {
        Bronze = 1,
        Silver = 2,
        Gold = 3,
        NineHoles = 4,
        EighteenHoles = 5,
        PlayedCourse = 6,
        Event = 7,
        SingleType = 8,
        Handicap = 9
    }
}
