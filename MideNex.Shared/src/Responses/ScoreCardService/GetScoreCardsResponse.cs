/*
 * Response envelope that carries a list of ScoreCard models under ScoreCards for callers to
 * enumerate.
 */
using MideNex.Shared.Models;
using MideNex.Shared.Models.ScoreCard;
using System.Collections.Generic;

namespace MideNex.Shared.Responses.ScoreCardService
{
    public class GetScoreCardsResponse : BaseResponse
    {
        public List<ScoreCard> ScoreCards { get; set; }
    }
}
