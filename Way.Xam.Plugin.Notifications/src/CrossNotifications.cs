/*
 * Exposes one lazily created NotificationHandleService as the shared INotificationHandleService;
 * Current creates it on first read and throws NotImplementedException if the factory yields null.
 */
using System;
using Way.Xam.Plugin.Notifications.Abstractions;

namespace Way.Xam.Plugin.Notifications
{
    public static class CrossNotifications
    {
        /// <summary>
        /// PublicationOnly lets concurrent first readers each run the factory, but only one result
        /// is published and returned to all of them.
        /// </summary>
        static Lazy<INotificationHandleService> implementation = new Lazy<INotificationHandleService> (() => CreateNotificationService(), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// Gets if the Plugin is supported on this platform.
        /// </summary>
        public static INotificationHandleService Current
        {
            get
            {
                var ret = implementation.Value;
                if (ret == null)
                {
                    throw NotImplementedInReferenceAssembly();
                }

                return ret;
            }
        }

        static INotificationHandleService CreateNotificationService()
        {
            #pragma warning disable
            return new NotificationHandleService();
            #pragma warning restore
        }


        /// <summary>
        /// Callers throw the returned exception themselves, as Current does.
        /// </summary>
        internal static Exception NotImplementedInReferenceAssembly()
        {
            return new NotImplementedException("This functionality is not implemented in the portable version of this assembly.  You should reference the Way.Xam.Plugin.Notifications NuGet package from your main application project in order to reference the platform-specific implementation.");
        }
    }
}
