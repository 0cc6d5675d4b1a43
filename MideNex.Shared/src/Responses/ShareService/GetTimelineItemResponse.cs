/*
 * Response envelope that carries a single Timeline model under the Timeline property.
 */
using MideNex.Shared.Models;

namespace MideNex.Shared.Responses.ShareService
{
    public class GetTimelineItemResponse : BaseResponse
    {
        public Timeline Timeline { get; set; }
    }
}
