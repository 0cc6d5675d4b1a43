/*
 * Response envelope that carries a single ScoreCard model under the ScoreCard property.
 */
using MideNex.Shared.Models;
using MideNex.Shared.Models.ScoreCard;

namespace MideNex.Shared.Responses.ScoreCardService
{
    public class GetScoreCardResponse : BaseResponse
    {
        public ScoreCard ScoreCard { get; set; }
    }
}
