/*
 * Holds the settings NotificationReciever.Setup needs; IsComplete requires non-zero DefaultIcon
 * and DefaultTitle and a non-blank channel id and description, while the icon color may stay null.
 */
using Way.Xam.Plugin.Notifications.Abstractions;

namespace Way.Xam.Plugin.Notifications
{
    public class NotificationServiceAndroidSetup
    {
        public int DefaultTitle { get; set; }
        public int DefaultIcon { get; set; }
        public string NotificationChannelId { get; set; }
        public int? DefaultARGBIconColor { get; set; }
        public string NotificationDescription { get; set; }

        public bool IsComplete()
        {
            return DefaultIcon != 0 &&
                   DefaultTitle != 0 &&
                   !string.IsNullOrWhiteSpace(NotificationChannelId) &&
                   !string.IsNullOrWhiteSpace(NotificationDescription);
        }
    }
}
