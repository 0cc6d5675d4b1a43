/*
 * A plain data holder for a notification flag, an action name and two string identifiers.
 */
using System;

namespace MideNex
{
    public class MvxNotificationPresentationHint
    {
        public bool HasNotification { get; set; }
        public string Action { get; set; }
        public string ReferenceId { get; set; }
        public string NotificationId { get; set; }
    }
}
