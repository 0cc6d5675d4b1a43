/*
 * Supplies a fixed set of notifications through INotificationService, one for each
 * NotificationType used below, plus a system notification. The mark and badge methods do nothing
 * and report completion or zero. The notification timestamps are hard-coded rather than taken from
 * the clock.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Notification;

namespace MideNex.Shared.Fakes.Services
{
    public class FakeNotificationService : INotificationService
    {
        public async Task<List<Notification>> GetNotificationsAsync(int memberId)
        {
            // Nine notifications, newest first. Each Type is paired with a text describing that
            // kind of event, so a screen can be checked against every type from this one list.
            return new List<Notification>
            {
                new Notification
                {
                    // Only this entry sets Content. It is a JSON object string with
                    // NotificationText and NotificationDate properties, and the doubled quotes
                    // inside the verbatim string stand for single quote characters.
                    Text = "Ivo van Opstelten vindt je bericht leuk",
                    Date = new DateTime(2016, 3, 17, 12, 56, 14),
                    Type = NotificationType.TimelineLike,
                    Content = @"{ ""NotificationText"": ""Ik heb een bronzen award gehaald!"", ""NotificationDate"": ""2016-07-29 13:13:13"" }",
                },
                new Notification
                {
                    Text = "Je moet de scorekaart van Jan Vennegoor of Hesselink goedkeuren",
                    Date = new DateTime(2016, 3, 17, 12, 56, 14),
                    Type = NotificationType.ValidateScoreCard,
                },
                new Notification
                {
                    Text = "Jan Vennegoor of Hesselink heeft je scorekaart goedgekeurd",
                    Date = new DateTime(2016, 3, 17, 12, 56, 14),
                    Type = NotificationType.ScoreCardApproved,
                },
                new Notification
                {
                    Text = "Jan Vennegoor of Hesselink heeft je scorekaart afgekeurd",
                    Date = new DateTime(2016, 3, 17, 12, 56, 14),
                    Type = NotificationType.ScoreCardRejected,
                },
                new Notification
                {
                    Text = "Jan Vennegoor of Hesselink wil vrienden met je worden",
                    Date = new DateTime(2016, 3, 17, 9, 12, 45),
                    Type = NotificationType.FriendRequest,
                },
                new Notification
                {
                    Text = "Jan Vennegoor of Hesselink heeft je vriendschapsverzoek geaccepteerd",
                    Date = new DateTime(2016, 3, 17, 9, 12, 45),
                    Type = NotificationType.FriendRequestAccepted,
                },
                new Notification
                {
                    Text = "Jan Vennegoor of Hesselink wil stuurt je een simpel tekstbericht dat je kunt wegklikken",
                    Date = new DateTime(2016, 3, 17, 9, 12, 45),
                    Type = NotificationType.TextMessage,
                },
                new Notification
                {
                    Text = "Dit is een bericht dat verwijst naar een award",
                    Date = new DateTime(2016, 3, 17, 9, 12, 45),
                    Type = NotificationType.Award,
                    ReferenceId = 0,
                },
                new Notification
                {
                    Text = "Dit is een bericht dat verwijst naar een timeline item",
                    Date = new DateTime(2016, 3, 17, 9, 12, 45),
                    Type = NotificationType.TimelineItem,
                    ReferenceId = 0,
                },
            };
        }

        public async Task<SystemNotification> GetSystemNotificationAsync()
        {
            // A new Random is created on every call, so no generator state is kept between calls.
            var random = new Random();
            // Next(6) returns 0 to 5 inclusive, so the Id can change between calls while Title and
            // Text stay the same.
            var id = random.Next(6);
            return new SystemNotification
            {
                Id = id,
                Title = "Belangrijk etcetera!",
                Text = "Paniek enzo! systeem bericht"
            };
        }

        /// <summary>
        /// Returns an already completed task and records nothing, for any notificationId.
        /// </summary>
        public Task MarkNotificationAsCompleted(int notificationId)
        {
            return Task.CompletedTask;
        }

        public Task<int> GetBadgeCountAsync()
        {
            // The badge count is always zero, however many notifications GetNotificationsAsync
            // returns.
            return Task.FromResult(0);
        }

        public Task MarkNotificationsAsReadAsync(ReceivedNotifications receivedNotifications)
        {
            return Task.CompletedTask;
        }
    }
}
