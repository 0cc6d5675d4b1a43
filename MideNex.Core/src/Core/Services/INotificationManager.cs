/*
 * Defines retrieving notifications, marking them completed or read, and maintaining a badge count.
 * Read IDs are added to a queue one at a time, and HandleAllReadMessagesFromQueue processes that
 * queue asynchronously. UpdateBadgeCountAsync's forceUpdate defaults to false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Shared.Enums;
using MideNex.Shared.Models.Notification;
namespace MideNex.Core.Services
{
    public interface INotificationManager
    {
        Task<List<Notification>> RetrieveNotifications();
        Task CheckForSystemNotifications();

        void ClearNotifications();
        Task MarkNotificationAsCompleted(int notificationId);
        Task UpdateBadgeCountAsync(bool forceUpdate = false);
        Task HandleAllReadMessagesFromQueue();
        void AddNotificationReadToQueue(int notificationId);
        Task MarkNotificationsAsReadAsync(ReceivedNotifications receivedNotifications);

        NotificationType GetNotificationTypeOfAction(string action);
        bool CanHandleReferencedNotificationType(NotificationType notificationType);
        int NotificationCount { get;  }
    }
}
