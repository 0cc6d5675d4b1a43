/*
 * Tests NotificationManager with the test class itself acting as both its notification service and
 * its settings service. The fakes at the bottom count badge requests and always answer 5, return
 * two empty notifications, and record each list of ids sent as read. xUnit builds a new instance
 * for every test, so each test gets a fresh manager and fresh counters. The notification count in
 * the static settings is shared, so the constructor resets it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Core.Services;
using MideNex.Shared;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Notification;
using MideNex.Tests.Shared;
using Xunit;

namespace MideNex.Tests.Core
{
    public class NotificationManagerTests : INotificationService, ISettingsService
    {
        private readonly NotificationManager _manager;
        private readonly List<List<int>> _markedRead = new List<List<int>>();
        private int _badgeCalls;

        public NotificationManagerTests()
        {
            var quiet = new QuietFactories();
            // Settings.NotificationCount is static and keeps its value from earlier tests, so it
            // is zeroed here to give every test the same start.
            MideNex.Helpers.Settings.NotificationCount = 0;
            _manager = new NotificationManager { NotificationService = this, SettingsService = this, LogManager = quiet, StorageService = new MideNex.Services.StorageService() };
        }

        /// <summary>
        /// Both a null action and an unrecognised one fall back to OpenNotifications, as the first
        /// and last rows show.
        /// </summary>
        [Theory]
        [InlineData(null, NotificationType.OpenNotifications)]
        [InlineData("AwardNotification", NotificationType.Award)]
        [InlineData("ValidateScoreCardNotification", NotificationType.ValidateScoreCard)]
        [InlineData("ScoreCardRejectedNotification", NotificationType.ScoreCardRejected)]
        [InlineData("FriendRequestNotification", NotificationType.FriendRequest)]
        [InlineData("FriendRequestAcceptedNotification", NotificationType.FriendRequestAccepted)]
        [InlineData("TimelineItemNotification", NotificationType.TimelineItem)]
        [InlineData("TimelineLikeNotification", NotificationType.TimelineLike)]
        [InlineData("Unknown", NotificationType.OpenNotifications)]
        public void A_push_action_names_its_notification_type(string action, NotificationType type)
        {
            Assert.Equal(type, _manager.GetNotificationTypeOfAction(action));
        }

        /// <summary>
        /// The first call asks the service once. The second comes well inside the 60000 ms
        /// NotificationPollTresholdMs below, so it is skipped unless forced. That gives 1 call
        /// without force and 2 with it, and the count is the fake's 5 either way.
        /// </summary>
        [Theory]
        [InlineData(false, 1)]
        [InlineData(true, 2)]
        public async Task The_badge_is_asked_again_within_the_poll_threshold_only_when_forced(bool force, int calls)
        {
            await _manager.UpdateBadgeCountAsync();
            await _manager.UpdateBadgeCountAsync(force);

            Assert.Equal((calls, 5), (_badgeCalls, _manager.NotificationCount));
        }

        [Fact]
        public async Task The_notification_count_is_the_number_of_fetched_notifications()
        {
            // The fake returns two notifications, so the count of 2 comes from how many were
            // fetched, not from the badge fake's 5.
            await _manager.UpdateNotificationCount();

            Assert.Equal(2, _manager.NotificationCount);
        }

        [Fact]
        public async Task Read_notifications_are_queued_and_sent_together_once()
        {
            // Drains anything already queued and then forgets those calls, so the assertion sees
            // only what this test queues.
            await _manager.HandleAllReadMessagesFromQueue();
            _markedRead.Clear();
            _manager.AddNotificationReadToQueue(3);
            _manager.AddNotificationReadToQueue(8);

            // The second drain must send nothing. The expected result is exactly one call carrying
            // both ids in the order they were queued, {3, 8}.
            await _manager.HandleAllReadMessagesFromQueue();
            await _manager.HandleAllReadMessagesFromQueue();

            Assert.Equal(new[] { new List<int> { 3, 8 } }, _markedRead);
        }

        public Task<int> GetBadgeCountAsync() { _badgeCalls++; return Task.FromResult(5); }
        public Task MarkNotificationsAsReadAsync(ReceivedNotifications received) { _markedRead.Add(received.Ids); return Task.CompletedTask; }
        public Task<List<Notification>> GetNotificationsAsync(int memberId) => Task.FromResult(new List<Notification> { new Notification(), new Notification() });
        public Task<SystemNotification> GetSystemNotificationAsync() => throw new System.NotImplementedException();
        public Task MarkNotificationAsCompleted(int notificationId) => throw new System.NotImplementedException();
        /// <summary>
        /// The 60000 ms threshold is what puts the back-to-back badge calls in the test above
        /// inside the poll window.
        /// </summary>
        public int NotificationPollTresholdMs { get; set; } = 60000;
        public bool HasSeenOnBoarding { get; set; }
        public string AzureNotificationToken { get; set; }
        public bool IsLoggedIn { get; set; }
        public bool ShowedPermissionIntroduction { get; set; }
        public int MemberId { get; set; }
        public string SessionToken { get; set; }
    }
}
