namespace MideNex.Shared.Enums.Awards
{
    /// <summary>
    /// Numbered 1 to 9, so the default 0 names no shelf.
    /// </summary>
    public enum AwardShelfType
    {
        Rounds = 1,
        Birdies = 2,
        Eagles = 3,
        Stableford = 4,
        NumberOfStrokes = 5,
        PlayedCourses = 6,
        HandicapProgression = 7,
        Events = 8,
        SingleScore = 9
    }
}
