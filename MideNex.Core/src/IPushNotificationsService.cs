/*
 * Queries push registration state and asks the user for permission.
 */
namespace MideNex
{
    public interface IPushNotificationsService
    {
        bool IsRegistreredForPushNotifications();
        void AskUserForPermission();
    }
}
