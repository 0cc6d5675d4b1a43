/*
 * Response envelope with a decimal Handicap and a TimeLineGuid held as a string.
 */
namespace MideNex.Shared.Responses.ScoreCardService
{
    public class CreateForeignScoreCardResponse : BaseResponse
    {
        public decimal Handicap { get; set; }
        public string TimeLineGuid { get; set; }
    }
}
