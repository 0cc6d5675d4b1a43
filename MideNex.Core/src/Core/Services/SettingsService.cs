/*
 * Exposes app settings through ISettingsService. Each property reads and writes the static
 * Helpers.Settings directly, with no caching or validation, so a value set here is seen at once by
 * any code using Helpers.Settings, and the reverse is also true.
 */
using MideNex.Common.Attributes;
using MideNex.Shared.Enums;
using MideNex.Shared.Models.ScoreCard;
using static MideNex.Helpers.Settings;

namespace MideNex.Core.Services
{
    public class SettingsService : ISettingsService
    {
        public bool HasSeenOnBoarding
        {
            get
            {
                return Helpers.Settings.HasSeenOnBoarding;
            }
            set
            {
                Helpers.Settings.HasSeenOnBoarding = value;
            }
        }

        public string AzureNotificationToken
        {
            get
            {
                return Helpers.Settings.AzureNotificationToken;
            }

            set
            {
                Helpers.Settings.AzureNotificationToken = value;
            }
        }

        public bool ShowedPermissionIntroduction
        {
            get
            {
                return Helpers.Settings.ShowedPermissionIntroduction;
            }

            set
            {
                Helpers.Settings.ShowedPermissionIntroduction = value;
            }
        }

        /// <summary>
        /// ScoreCardManager reads Helpers.Settings.MemberId when building the key to read or clear
        /// a paused score card. Changing this value changes which stored card those calls address.
        /// </summary>
        public int MemberId
        {
            get
            {
                return Helpers.Settings.MemberId;
            }
            set
            {
                Helpers.Settings.MemberId = value;
            }
        }

        public bool IsLoggedIn
        {
            get
            {
                return Helpers.Settings.IsLoggedIn;
            }
            set
            {
                Helpers.Settings.IsLoggedIn = value;
            }
        }

        /// <summary>
        /// Passed straight through like the other properties; no range is enforced here, so any
        /// int, including zero or a negative number, is stored as given.
        /// </summary>
        public int NotificationPollTresholdMs
        {
            get
            {
                return Helpers.Settings.NotificationPollTresholdMs;
            }
            set
            {
                Helpers.Settings.NotificationPollTresholdMs = value;
            }
        }

        public string SessionToken
        {
            get
            {
                return Helpers.Settings.SessionToken;
            }
            set
            {
                Helpers.Settings.SessionToken = value;
            }
        }
    }
}
