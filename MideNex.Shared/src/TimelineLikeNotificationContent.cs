using Newtonsoft.Json;
using System;

namespace MideNex.Shared
{
    /// <summary>
    /// Content of a timeline like notification: its display text and its date.
    /// </summary>
    public class TimelineLikeNotificationContent
    {
        public string NotificationText { get; set; }

        public DateTime NotificationDate { get; set; }
    }
}
