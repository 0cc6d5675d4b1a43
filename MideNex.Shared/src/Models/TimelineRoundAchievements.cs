/*
 * Birdie, eagle, albatross and hole-in-one values for a round, each held as a string.
 */
namespace MideNex.Shared.Models
{
    public class TimelineRoundAchievements
    {
        public string Birdies { get; set; }
        public string Eagles { get; set; }
        public string Albatrosses { get; set; }
        public string HoleInOnes { get; set; }
    }
}
