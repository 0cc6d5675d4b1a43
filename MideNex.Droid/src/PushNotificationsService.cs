/*
 * Push notification service that always reports being registered and whose permission request does
 * nothing.
 */
using MideNex.Common.Attributes;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [RegisterInterfaceAsDynamic]
    public class PushNotificationsService : IPushNotificationsService
    {
        public bool IsRegistreredForPushNotifications()
        {
            return true;
        }

        public void AskUserForPermission()
        {

        }
    }
}
