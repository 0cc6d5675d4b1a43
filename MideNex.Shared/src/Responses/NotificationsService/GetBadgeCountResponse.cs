/*
 * Response envelope with one integer BadgeCount, which stays 0 when not set.
 */
using MideNex.Shared.Models.Notification;

namespace MideNex.Shared.Responses.NotificationsService
{
    public class GetBadgeCountResponse : BaseResponse
    {
        public int BadgeCount { get; set; }
    }
}
