/*
 * Carries a ranking list, its title and the ranking type as one parameter. Because the setters are
 * internal, code outside the assembly can set these values only through the constructor, which
 * stores the list by reference rather than copying it.
 */
using MideNex.Shared;
using System.Collections.Generic;

namespace MideNex.PresentationHints
{
    public class FriendRankingParameter
    {
        public List<RankingFriend> RankingFriendsList { get; internal set; }
        public string RankingParameterTitle { get; internal set; }
        public FriendRankingType RankingType { get; internal set; }

        public FriendRankingParameter(List<RankingFriend> rankingFriendsList, string rankingParameterTitle, FriendRankingType rankingType)
        {
            RankingFriendsList = rankingFriendsList;
            RankingParameterTitle = rankingParameterTitle;
            RankingType = rankingType;
        }
    }
}
