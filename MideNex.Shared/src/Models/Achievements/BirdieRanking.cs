/*
 * Ranking entry that adds counts of birdies, eagles and albatrosses plus a total score to
 * BaseRanking.
 */
namespace MideNex.Shared.Models.Achievements
{
    public class BirdieRanking : BaseRanking
    {
        public int NumberOfBirdies { get; set; }

        public int NumberOfEagles { get; set; }

        public int NumberOfAlbatrosses { get; set; }

        public int TotalScore { get; set; }
    }
}
