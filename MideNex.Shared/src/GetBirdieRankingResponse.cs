/*
 * Service response that wraps a BirdieRanking.
 */
using MideNex.Shared.Models.Achievements;
using MideNex.Shared.Responses;

namespace MideNex.Shared
{
    public class GetBirdieRankingResponse : BaseResponse
    {
        public BirdieRanking BirdieRanking { get; set; }
    }
}
