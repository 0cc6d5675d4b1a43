/*
 * Response envelope that carries one SystemNotification under the SystemMessage property.
 */
namespace MideNex.Shared.Responses.NotificationsService
{
    public class GetSystemNotificationResponse : BaseResponse
    {
        public SystemNotification SystemMessage { get; set; }
    }
}
