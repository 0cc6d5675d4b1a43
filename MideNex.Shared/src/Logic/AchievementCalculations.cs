/*
 * Counts how many scores on one card carry each notable result flag: birdie, eagle, albatross or
 * hole in one. Each method is a single LINQ Count over sc.Scores, so a card with no scores gives 0
 * from all four.
 */
using System.Linq;
using MideNex.Shared.Models.ScoreCard;

namespace MideNex.Shared.Logic
{
    public static class AchievementCalculations
    {
        public static int GetBirdiesOnCard(MideNex.Shared.Models.ScoreCard.ScoreCard sc)
        {
            return sc.Scores.Count(s => s.IsBirdie);
        }

        public static int GetEaglesOnCard(MideNex.Shared.Models.ScoreCard.ScoreCard sc)
        {
            return sc.Scores.Count(s => s.IsEagle);
        }

        public static int GetAlbatrossesOnCard(MideNex.Shared.Models.ScoreCard.ScoreCard sc)
        {
            return sc.Scores.Count(s => s.IsAlbatros);
        }

        public static int GetHoleInOnesOnCard(MideNex.Shared.Models.ScoreCard.ScoreCard sc)
        {
            return sc.Scores.Count(s => s.IsHoleInOne);
        }
    }
}
