/*
 * Contract for updating notification tags and badge count, and for hub registration with
 * permission requests.
 */
using System.Collections.Generic;

namespace Way.Xam.Plugin.Notifications.Abstractions
{
    public interface INotificationHandleService
    {
        void UpdateTags(List<string> tags);
        void UpdateBadge(int counter);
        void RegisterAndRequestPermissions(string hubPath, string connectionString);
    }
}
