/*
 * Round entry: the handicap as text plus its achievements.
 */
namespace MideNex.Shared.Models
{
    public class TimelineRound
    {
        public string Handicap { get; set; }
        public TimelineRoundAchievements Achievements { get; set; }
    }
}
