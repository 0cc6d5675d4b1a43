/*
 * Marks and detects launch intents that came from a notification, and reads string extras from
 * them.
 */
using Android.App;
using Android.Content;

namespace Way.Xam.Plugin.Notifications
{
    public class NotificationProcessor
    {
        private static string NotificationIntentKey = "NotificationData";

        private static string NotificationMessageId = "google.message_id";
        /// <summary>
        /// True if the NotificationData flag is set, or else if the intent carries a non-empty
        /// google.message_id extra; SetNotificationIntent sets the flag.
        /// </summary>
        public static bool HasNotification(Intent notIntent)
        {
            bool notificationExtra = notIntent.GetBooleanExtra(NotificationIntentKey, false);
            if (notificationExtra == false)
            {
                var msgId = notIntent.GetStringExtra(NotificationMessageId);
                if (!string.IsNullOrEmpty(msgId))
                {
                    return true;
                }
                return false;
            }
            return notificationExtra;
        }

        public static void SetNotificationIntent(ref Intent notIntent)
        {
            notIntent.PutExtra(NotificationIntentKey, true);
        }

        /// <summary>
        /// Returns the raw string extra, or null when the key is absent.
        /// </summary>
        public static string GetValueFromIntent(Intent notIntent, string key)
        {
            return notIntent.GetStringExtra(key);
        }
    }
}
