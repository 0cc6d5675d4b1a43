/*
 * Response envelope that returns both a ScoreCard model and a separate integer ScoreCardId.
 */
using MideNex.Shared.Models.ScoreCard;

namespace MideNex.Shared.Responses.ScoreCardService
{
    public class CreateScoreCardResponse : BaseResponse
    {
        public ScoreCard ScoreCard { get; set; }
        public int ScoreCardId { get; set; }
    }
}
