namespace MideNex.Shared.Enums.Awards
{
    /// <summary>
    /// Shelves are numbered 1 to 9, so the default 0 names no shelf; 10 to 16 are list item kinds.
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
        SingleScore = 9,
        Recent = 10,
        Achieved = 11,
        Progress = 12,
        Unachieved = 13,
        Loading = 14,
        SingleEntry = 15,
        Empty = 16
    }
}
