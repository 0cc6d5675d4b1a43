/*
 * Wraps the notification endpoints of the remote API. Each method sends one GET or POST through
 * the inherited _apiHelper to a fixed 1.0 path, and read methods return a single field of the
 * typed response. The methods share no state except that helper and need no call order. Every
 * await uses the shared ConfigureAwait setting from AsyncHelper.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Notification;
using MideNex.Shared.Responses.NotificationsService;

namespace MideNex.Shared.Services
{
    public class NotificationService : BaseService, INotificationService
    {
        public async Task<List<Notification>> GetNotificationsAsync(int memberId)
        {
            var response =
                await _apiHelper.MakeGet<GetNotificationsResponse>("/api/notification/1.0/GetNotifications")
                                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
            // The Notifications list is returned straight from the response object.
            return response.Notifications;
        }

        public async Task<SystemNotification> GetSystemNotificationAsync()
        {
            var response =
                await _apiHelper.MakeGet<GetSystemNotificationResponse>("/api/notification/1.0/GetSystemNotification")
                                .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.SystemMessage;
        }

        public async Task MarkNotificationAsCompleted(int notificationId)
        {
            // The body argument is null. The notification id is sent as a string under the
            // NotificationId key of the dictionary argument, so 42 becomes "42".
            await _apiHelper.MakePost<Responses.BaseResponse>("/api/notification/1.0/MarkNotificationAsCompleted", null,
                new Dictionary<string, string>
                {
                    {"NotificationId", notificationId.ToString()}
                }).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
        }

        public async Task<int> GetBadgeCountAsync()
        {
            var response = await _apiHelper.MakeGet<GetBadgeCountResponse>("/api/notification/1.0/GetBadgeCount")
                                           .ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);

            return response.BadgeCount;
        }

        public async Task MarkNotificationsAsReadAsync(ReceivedNotifications receivedNotifications)
        {
            // Unlike the completed call, the ids are posted in the body as the
            // ReceivedNotifications object, and the awaited response is discarded.
            await _apiHelper.MakePost<Responses.BaseResponse>("/api/notification/1.0/MarkNotificationAsRead",
                receivedNotifications).ConfigureAwait(AsyncHelper.Parameters.DefaultConfigureAwait);
        }
    }
}
