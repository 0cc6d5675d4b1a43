/*
 * Each value is a distinct power of two, from Handicap 1 to Birdie 16.
 */
namespace MideNex
{
    public enum ScoreCardResultType
    {
        Albatros = 2,
        Eagle = 4,
        HoleInOne = 8,
        Birdie = 16,
        Handicap = 1
    }
}
