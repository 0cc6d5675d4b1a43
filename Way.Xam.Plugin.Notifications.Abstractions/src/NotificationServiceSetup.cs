/*
 * Holds the hub path and connection string, and counts as complete only when both are non-empty.
 */
namespace Way.Xam.Plugin.Notifications.Abstractions
{
    public class NotificationServiceSetup
    {
        public string HubPath { get; set; }
        public string ConnectionString { get; set; }

        public virtual bool IsComplete() => !string.IsNullOrEmpty(HubPath) && !string.IsNullOrEmpty(ConnectionString);
      

    }
}
