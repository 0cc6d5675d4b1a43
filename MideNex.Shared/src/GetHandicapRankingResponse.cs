/*
 * Service response that wraps a HandicapRanking.
 */
using MideNex.Shared.Models.Achievements;
using MideNex.Shared.Responses;

namespace MideNex.Shared
{
    public class GetHandicapRankingResponse : BaseResponse
    {
		public HandicapRanking HandicapRanking { get; set; }
    }
}
