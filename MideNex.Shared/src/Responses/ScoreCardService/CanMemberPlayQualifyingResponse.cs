/*
 * Partial response envelope with two qualifying flags, one of them for playing without a marker,
 * plus a CanMemberPlayQualifyingReason value.
 */
namespace MideNex.Shared.Responses.ScoreCardService
{
    public partial class CanMemberPlayQualifyingResponse : BaseResponse
    {
        public bool CanPlayQualifying { get; set; }

        public bool CanPlayQualifyingWithoutMarker { get; set; }

        public CanMemberPlayQualifyingReason Reason { get; set; }
    }
}
