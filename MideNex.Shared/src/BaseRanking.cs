using System.Collections.Generic;

namespace MideNex.Shared
{
    /// <summary>
    /// Holds a member's ranking positions. Each scope (friends, overall, club, age category, city,
    /// province, handicap category) has its own Ranking, and RankingInFriends holds the per-friend
    /// entries.
    /// </summary>
    public class BaseRanking
	{
        public Ranking Friends { get; set; }
        public Ranking Overall { get; set; }
        public Ranking Club { get; set; }
        public Ranking AgeCategory { get; set; }
        public Ranking City { get; set; }
        public Ranking Province { get; set; }
        public Ranking HandicapCategory { get; set; }
        public List<RankingFriend> RankingInFriends { get; set; }
    }

    public class Ranking
    {
        /// <summary>
        /// Rank is the position within Total entries.
        /// </summary>
        public int Rank { get; set; }
        public int Total { get; set; }
    }

    public class RankingFriend
    {
        /// <summary>
        /// MemberId and Rank are nullable, so a friend entry may come without either.
        /// </summary>
        public int? MemberId { get; set; }
        public int? Rank { get; set; }
        public string FirstName { get; set; }
        public string PhotoUrl { get; set; }
        public decimal Handicap { get; set; }
    }
}
