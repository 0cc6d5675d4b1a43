/*
 * Ranking kinds; BirdyRanking is 1, so HandicapRanking becomes 2.
 */
namespace MideNex.PresentationHints
{
    public enum FriendRankingType
    {
        BirdyRanking=1,
        HandicapRanking
    }
}
