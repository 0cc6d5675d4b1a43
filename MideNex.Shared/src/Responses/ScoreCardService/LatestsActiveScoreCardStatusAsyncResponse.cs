/*
 * Response envelope for a scorecard status. JsonProperty maps the JSON keys ScorecardId and
 * ScorecardStatus onto properties whose names differ in case or wording.
 */
using MideNex.Shared.Enums;
using Newtonsoft.Json;

namespace MideNex.Shared.Responses.ScoreCardService
{
    public class LatestsActiveScoreCardStatusAsyncResponse : BaseResponse
    {
        [JsonProperty(PropertyName = "ScorecardId")]
        public int ScoreCardId { get; set; }
        [JsonProperty(PropertyName = "IsQualifying")]
        public bool IsQualifying { get; set; }
        [JsonProperty(PropertyName = "ScorecardStatus")]
        public ScoreCardStatus Status { get; set; }
    }
}
