/*
 * Response envelope that carries one ScoreCard model under the ScoreCard property.
 */
using MideNex.Shared.Models.ScoreCard;

namespace MideNex.Shared.Responses.ScoreCardService
{
    public class ScoreCardUpdateResponse : BaseResponse
    {
        public ScoreCard ScoreCard { get; set; }
    }
}
