/*
 * Receives Firebase Cloud Messaging events and turns them into local notifications. Setup must run
 * first: it stores icon, color and channel settings in static fields, creates the notification
 * channel on Android 8.0 and later, and keeps a callback that receives each new token. Tokens
 * arriving before Setup are kept in a static field and passed to the callback once Setup registers
 * it. Incoming messages are shown through ShowMessage, which opens the app's launch activity with
 * the message data as extras.
 */
using Android.Content;
using Firebase.Messaging;
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using AndroidX.Core.App;
using Way.Xam.Plugin.Notifications.Abstractions;
using Android.Util;

namespace Way.Xam.Plugin.Notifications
{
    /// <summary>
    /// The intent filter on the Firebase messaging action lets Android route token and message
    /// events to this service.
    /// </summary>
    [Service(Name = "way.xam.plugin.Notifications")]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class NotificationReciever : FirebaseMessagingService
    {
        // Every notification uses the same id, so each new message replaces the one shown before.
        static readonly int NOTIFICATION_ID = 1;
        static int _defaultIcon;
        static int? _defaultIconArgbColor;
        static string _defaultChannelId;
        static string _defaultNotificationDescription;

        // Last token from OnNewToken; Setup forwards it if it arrived before a callback was set.
        public static string _refreshedToken;
        static Action<string> _updateMethodToken = null;

        public NotificationReciever()
        {
            Logger.Instance.LogDiagnostics("Instantiated messaging service");
        }

        public override void OnNewToken(string token)
        {
            _refreshedToken = token;
            //send token to anything that needs it
            Logger.Instance.LogDiagnostics("Refreshed token: " + _refreshedToken);
            SendRegistrationToServer(_refreshedToken);
        }

        static void SendRegistrationToServer(string token)
        {
            _updateMethodToken?.Invoke(token);
        }

        // A notification payload supplies title and body; otherwise a data-only message is shown
        // only when it has a message key, whose value is used as both title and text, and other
        // data-only messages are ignored.
        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);

            Logger.Instance.LogDiagnostics($"Received Notification. Has not: {message.GetNotification()} Data :{message.Data}");
            var notification = message.GetNotification();

            if (notification != null)
            {
                ShowMessage(ApplicationContext, notification.Title, notification.Body, message.Data);
            }
            else
            {
                if (message.Data != null && message.Data.ContainsKey("message"))
                {
                    if (message.Data.TryGetValue("message", out string msg))
                    {
                        ShowMessage(ApplicationContext, msg, msg, message.Data);
                    }
                }
            }
        }

        void ShowMessage(Context context, string title, string content, IDictionary<string, string> data)
        {
            try
            {
                // Launch intent of the app's own package; each data pair becomes a string extra,
                // e.g. data {"id":"7"} lets the app read "7" with
                // NotificationProcessor.GetValueFromIntent(intent, "id").
                var resultIntent = context.PackageManager.GetLaunchIntentForPackage(context.PackageName);
                if (data != null)
                {
                    foreach (var key in data.Keys)
                    {
                        var val = string.Empty;
                        data.TryGetValue(key, out val);
                        resultIntent.PutExtra(key, val);
                    }
                }

                // Request code 0 with UpdateCurrent makes a later message reuse this pending
                // intent and replace its extras; Android 12 and later require an explicit
                // mutability flag such as Immutable.
                var resultPendingIntent = AndroidX.Core.App.TaskStackBuilder.Create(this).AddNextIntent(resultIntent).GetPendingIntent(0, (int)(PendingIntentFlags.UpdateCurrent | PendingIntentFlags.Immutable));
                NotificationManager notificationManager = (NotificationManager)GetSystemService(NotificationService);
              
                // Channel id and small icon come from the values Setup stored; before Setup they
                // are null and 0.
                var builder = new NotificationCompat.Builder(Application.Context, _defaultChannelId)
                    .SetAutoCancel(true) // Disables the notification after tapping on it
                  .SetContentTitle(title)
                  .SetContentText(content)
                  .SetSmallIcon(_defaultIcon)
                  .SetChannelId(_defaultChannelId)
                  .SetContentIntent(resultPendingIntent);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    builder.SetBadgeIconType(NotificationCompat.BadgeIconSmall);
                }

                if (_defaultIconArgbColor.HasValue)
                {
                    builder.SetColor(_defaultIconArgbColor.Value);
                }

                // Any exception while building or posting is logged and that message is not shown.
                notificationManager.Notify(NOTIFICATION_ID, builder.Build());
            }
            catch (System.Exception e)
            {
                Logger.Instance.LogError(e);
            }
        }

        /// <summary>
        ///     Check if google play services are available for push notifications
        /// </summary>
        /// <returns>Bool for service availability</returns>
        public bool IsPlayServicesAvailable()
        {
            var resultCode = Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);

            return resultCode == Android.Gms.Common.ConnectionResult.Success;
        }

        /// <summary>
        ///     Initialize notifications - store the settings, create the notification channel and set the token callback
        /// </summary>
        /// <param name="context"></param>
        /// <param name="setup"></param>
        /// <param name="updateTokenMethod"></param>
        public static void Setup(Context context, NotificationServiceAndroidSetup setup, Action<string> updateTokenMethod)
        {
            // An incomplete setup throws before any static field or the token callback changes.
            if (setup.IsComplete())
            {
                _updateMethodToken = updateTokenMethod;

                //If we had no way to refresh the token at Setup we try now
                if (!string.IsNullOrWhiteSpace(_refreshedToken))
                {
                    SendRegistrationToServer(_refreshedToken);
                }

                _defaultIcon = setup.DefaultIcon;
                _defaultIconArgbColor = setup.DefaultARGBIconColor;
                _defaultChannelId = setup.NotificationChannelId;
                _defaultNotificationDescription = setup.NotificationDescription;

                NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);

                if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
                {
                    // The description is used as both the channel's visible name and its
                    // description, with default importance.
                    var channel = new NotificationChannel(_defaultChannelId, _defaultNotificationDescription, NotificationImportance.Default);
                    channel.Description = _defaultNotificationDescription;
                    channel.EnableLights(true);
                    // The ARGB color, when given, colors both the channel's light and the small
                    // icon in ShowMessage.
                    if (_defaultIconArgbColor.HasValue)
                    {
                        channel.LightColor = _defaultIconArgbColor.Value;
                    }
                    if (channel.CanShowBadge())
                    {
                        channel.SetShowBadge(true);
                    }
                    notificationManager.CreateNotificationChannel(channel);
                    Logger.Instance.LogDiagnostics("Android 8.0 and up, are notifications enabled: " + notificationManager.AreNotificationsEnabled().ToString());
                }
            }
            else
            {
                throw new Exception("Android notification setup not complete");
            }
        }
    }
}
