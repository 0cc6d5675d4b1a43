/*
 * Manages notification state for the signed-in member. The unread count lives in Settings through
 * NotificationCount. UpdateBadgeCountAsync and UpdateNotificationCount refresh it from the server,
 * both throttled by the shared _lastAttempt timestamp against a poll threshold from the settings
 * service. ClearNotifications zeroes the count and backdates that timestamp. Read notification ids
 * collect in a stored queue through AddNotificationReadToQueue, and HandleAllReadMessagesFromQueue
 * sends them to the server as one batch. Action strings map to NotificationType values, and each
 * system notification is shown once per id using a cache.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.Shared;
using MideNex.Shared.Interfaces.Services;
using MideNex.Helpers;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Models.Notification;
using MideNex.Shared.Domain.Contracts;
using MideNex.Shared.Domain.Entities;
using MideNex.Shared.Enums;
using MideNex.Core.Interfaces;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MideNex.Core.Services
{
    [RegisterInterfaceAsLazySingleton]
    public class NotificationManager : INotificationManager
    {
        [MvxInject] public INotificationService NotificationService { get; set; }
        [MvxInject] public ICache Cache { get; set; }
        [MvxInject] public IStorageService StorageService { get; set; }
        [MvxInject] public Shared.Interfaces.ILogger LogManager { get; set; }
        [MvxInject] public ISettingsService SettingsService { get; set; }

        /// <summary>
        /// Backed by Settings rather than a field, so the value is shared with any other code that
        /// reads Settings.NotificationCount.
        /// </summary>
        public int NotificationCount { 
            get { return Settings.NotificationCount; }
            internal set { Settings.NotificationCount = value; }
        }

        /// <summary>
        /// Null until the first badge fetch or ClearNotifications, and null makes the next
        /// throttled call poll; only ClearNotifications and UpdateBadgeCountAsync write it.
        /// </summary>
        private DateTime? _lastAttempt = null;

        private const string NotificationParameterOpenNotifications = "OpenNotifications";
        /// <summary>
        /// GetNotificationTypeOfAction compares an action with these strings by exact,
        /// case-sensitive equality.
        /// </summary>
        private const string NotificationParameterTimelineItem = "TimelineItemNotification";
        private const string NotificationParameterFriendRequest = "FriendRequestNotification";
        private const string NotificationParameterFriendRequestAccepted = "FriendRequestAcceptedNotification";
        private const string NotificationParameterScoreCardRejected = "ScoreCardRejectedNotification";
        private const string NotificationParameterValidateScoreCard = "ValidateScoreCardNotification";
        private const string NotificationParameterAward = "AwardNotification";
        private const string NotificationParameterTimelineLike = "TimelineLikeNotification";
        /// <summary>
        /// Storage key for the list of notification ids waiting to be marked as read in one batch.
        /// </summary>
        private const string NotificationQueueKey = "NotificationReadQueue";
        /// <summary>
        /// Cache key format; the system notification id fills the placeholder, so each id gets its
        /// own cache entry.
        /// </summary>
        private const string SystemNotificationId = "SysNotification:{0}";

        public async Task<List<Notification>> RetrieveNotifications()
        {
            List<Notification> notifications = null;
            try
            {
                notifications = await NotificationService.GetNotificationsAsync(SettingsService.MemberId).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // A failure is logged and gives null, which lets callers tell a failed request
                // from an empty list.
                LogManager.Error(ex, "NotificationManager", "RetrieveNotifications");
            }
            return notifications;
        }

        public void ClearNotifications()
        {
            // Example: with a threshold of 30000 ms, a clear at 10:00:00 sets _lastAttempt to
            // 09:59:30, so a check at any later instant sees more than 30 s elapsed and polls.
            NotificationCount = 0;
            // ensures that the next call to the badge count will be retrieved from the server
            _lastAttempt = DateTime.Now
                .Subtract(new TimeSpan(0, 0, 0, 0, SettingsService.NotificationPollTresholdMs));
        }

        public async Task UpdateNotificationCount()
        {
            // Polls only when never tried or the threshold has passed; this path does not update
            // _lastAttempt. A failed fetch leaves the count as it was.
            if (!_lastAttempt.HasValue ||
                (_lastAttempt.HasValue &&
                DateTime.Now.Subtract(_lastAttempt.Value) >
                new TimeSpan(0, 0, 0, 0, SettingsService.NotificationPollTresholdMs)))
            {
                // The count comes from the size of the full notification list, not from the badge
                // count request used by UpdateBadgeCountAsync.
                var notifications = await RetrieveNotifications().ConfigureAwait(false);
                if (notifications != null)
                {
                    NotificationCount = notifications.Count;
                }
            }
        }

        public async Task MarkNotificationAsCompleted(int notificationId)
        {
            // Failures propagate to the caller, unlike the batched path, which logs them.
            await NotificationService.MarkNotificationAsCompleted(notificationId).ConfigureAwait(false);
        }

        public async Task MarkNotificationsAsReadAsync(ReceivedNotifications receivedNotifications)
        {
            await NotificationService.MarkNotificationsAsReadAsync(receivedNotifications).ConfigureAwait(false);
        }

        public async Task CheckForSystemNotifications()
        {
            try
            {
                var systemNotification = await NotificationService.GetSystemNotificationAsync().ConfigureAwait(false);
                if (systemNotification != null)
                {
                    // This lookup makes the alert show once per id. The entry is written before
                    // the alert and kept for five days by TimeSpan(5,0,0,0), so the same id can
                    // only show again after it expires.
                    var systemNotificationCached = await Cache
                        .GetAsync<SystemNotification>(string.Format(SystemNotificationId, systemNotification.Id)).ConfigureAwait(false);
                    if (systemNotificationCached == null)
                    {
                        await Cache.SetAsync(string.Format(SystemNotificationId, systemNotification.Id), systemNotification, new TimeSpan(5, 0, 0, 0)).ConfigureAwait(false);                    
                        // If no IUserInteraction is registered, the entry is still cached and this
                        // notification is not shown on later checks.
                        if(Mvx.IoCProvider.TryResolve<IUserInteraction>(out var userInteraction))
                        {
                            userInteraction
                                .Alert(systemNotification.Text, null, systemNotification.Title, "OK");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, "NotificationManager", "CheckForSystemNotifications");
            }
        }

        public async Task UpdateBadgeCountAsync(bool forceUpdate = false)
        {
            try
            {
                // forceUpdate skips the throttle. _lastAttempt is set before the request, so a
                // failed request still counts as an attempt and holds off polling until the
                // threshold passes.
                if (forceUpdate || !_lastAttempt.HasValue ||
                    (_lastAttempt.HasValue &&
                    DateTime.Now.Subtract(_lastAttempt.Value) > new TimeSpan(0, 0, 0, 0, SettingsService.NotificationPollTresholdMs)))
                {
                    _lastAttempt = DateTime.Now;

                    var newCount = await NotificationService.GetBadgeCountAsync().ConfigureAwait(false);
                    // The server value replaces the local count outright.
                    NotificationCount = newCount;
                }
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, "NotificationManager", "UpdateBadgeCountAsync");
            }
        }

        public NotificationType GetNotificationTypeOfAction(string action)
        {
            // Null, empty and any unrecognized action all map to OpenNotifications.
            if (string.IsNullOrEmpty(action))
            {
                return NotificationType.OpenNotifications;
            }
            if (action == NotificationParameterAward)
            {
                return NotificationType.Award;
            }
            if (action == NotificationParameterValidateScoreCard)
            {
                return NotificationType.ValidateScoreCard;
            }
            if (action == NotificationParameterScoreCardRejected)
            {
                return NotificationType.ScoreCardRejected;
            }
            if (action == NotificationParameterFriendRequest)
            {
                return NotificationType.FriendRequest;
            }
            if (action == NotificationParameterFriendRequestAccepted)
            {
                return NotificationType.FriendRequestAccepted;
            }
            if (action == NotificationParameterTimelineItem)
            {
                return NotificationType.TimelineItem;
            }
            if (action == NotificationParameterTimelineLike)
            {
                return NotificationType.TimelineLike;
            }

            return NotificationType.OpenNotifications;
        }

        public bool CanHandleReferencedNotificationType(NotificationType notificationType)
        {
            // Returns false for these four types and true for every other type, such as Award,
            // TimelineItem and ValidateScoreCard.
            if (notificationType == NotificationType.OpenNotifications ||
                notificationType == NotificationType.FriendRequestAccepted ||
                notificationType == NotificationType.ScoreCardApproved ||
                notificationType == NotificationType.FriendRequest)
            {
                return false;
            }

            return true;
        }

        public void AddNotificationReadToQueue(int notificationId)
        {
            // Want to make sure we add the ID to the existing queue
            List<int> notificationIds = null;
            try
            {
                // A failed read is only logged and falls back to a new list, which then overwrites
                // the stored queue with just this id.
                notificationIds = StorageService.GetObject<List<int>>(
                    NotificationQueueKey,
                    StorageType.System);
            }
            catch (Exception ex)
            {
                LogManager.Debug(ex.Message);
            }

            if (notificationIds == null)
            {
                notificationIds = new List<int>();
            }

            // There is no duplicate check, so an id added twice is stored twice.
            notificationIds.Add(notificationId);

            StorageService.InsertObject<List<int>>(NotificationQueueKey, notificationIds, StorageType.System);
        }

        public async Task HandleAllReadMessagesFromQueue()
        {
            List<int> notificationIds = null;
            try
            {
                notificationIds = StorageService.GetObject<List<int>>(
                    NotificationQueueKey,
                    StorageType.System);
            }
            catch (Exception ex)
            {
                LogManager.Debug(ex.Message);
                // If the queue cannot be read, it stays in storage for a later call.
                return;
            }

            if (notificationIds != null && notificationIds.Count > 0)
            {
                // Not awaited: the stored queue is invalidated right after the request starts, and
                // the request uses the list already read, so if it fails the error is only logged
                // and those ids are not requeued.
                MvxNotifyTask.Create(TryMarkNotificationAsCompleted(notificationIds));
                await StorageService.InvalidateObjectAsync<List<int>>(NotificationQueueKey, StorageType.System).ConfigureAwait(false);
            }
        }

        private async Task TryMarkNotificationAsCompleted(List<int> ids)
        {
            try
            {
                // All queued ids go in a single ReceivedNotifications request.
                var receivedNotifications = new ReceivedNotifications { Ids = ids };
                await MarkNotificationsAsReadAsync(receivedNotifications).ConfigureAwait(false);
            }
            catch(Exception ex)
            {
                LogManager.Error(ex, "NotificationManager", "TryMarkNotificationAsCompleted");
            }
        }
    }
}
