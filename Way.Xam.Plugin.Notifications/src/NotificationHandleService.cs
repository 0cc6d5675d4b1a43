/*
 * Registers the device with an Azure Notification Hub using a push token and optional tags.
 * RegisterAndRequestPermissions stores the hub path and connection string, SetContext stores the
 * Android context, and the static UpdateToken stores the token. UpdateTags then builds a hub on a
 * background task, drops any earlier registration, and registers again with the current tags. All
 * of these values must be set before UpdateTags, otherwise SetupHub throws inside the task and
 * only a log entry results. Play services problems are logged, never thrown.
 */
using Android.Content;
using Android.Gms.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Way.Xam.Plugin.Notifications.Abstractions;
using WindowsAzure.Messaging;

namespace Way.Xam.Plugin.Notifications
{
    public class NotificationHandleService : INotificationHandleService
    {
        NotificationHub _hub;

        string _registrationId;
        string _connectionString;
        string _hubPath;

        Context _appContext;

        /// <summary>
        /// Static, so a token passed to UpdateToken is shared by every instance; UpdateTags does
        /// nothing while it is null or whitespace.
        /// </summary>
        static string _token;
        /// <summary>
        /// Null means no tags; UpdateTags keeps the previous list when called with null, and an
        /// unregister with cleanTags resets it to empty.
        /// </summary>
        List<string> _tags;

        public void RegisterAndRequestPermissions(string hubPath, string connectionString)
        {
            // Both values must be non-empty; on failure nothing is stored and the availability
            // check is skipped.
            if (!string.IsNullOrEmpty(hubPath) && !string.IsNullOrEmpty(connectionString))
            {
                _connectionString = connectionString;
                _hubPath = hubPath;
            }
            else
            {
                throw new Exception("Android notification setup not complete");
            }

            // Only logs; the hub registration itself happens later in UpdateTags.
            CheckGoogleServiceAvailability();
        }

        public void SetContext(Context context)
        {
            _appContext = context;
        }

        public static void UpdateToken(string token)
        {
            _token = token;
        }

        public void CheckGoogleServiceAvailability()
        {
            try
            {
                if (GoogleApiAvailability.Instance == null)
                {
                    return;
                }

                var resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(_appContext);

                // A non-success code is only logged: user-resolvable codes log the Play services
                // error text, others a generic unsupported message.
                if (resultCode != ConnectionResult.Success)
                {
                    if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    {
                        var reslStr = GoogleApiAvailability.Instance.GetErrorString(resultCode);
                        Logger.Instance.LogError(new Exception(reslStr));
                    }
                    else
                    {
                        Logger.Instance.LogError(new Exception("This device is not supported"));
                    }
                }
            }
            catch
            {
                Logger.Instance.LogError(new Exception("Failed to get services"));
            }
        }

        /// <summary>
        /// Returns immediately; the hub work runs on a thread-pool task and its errors are logged,
        /// not thrown, so callers cannot await or observe the outcome.
        /// </summary>
        public void UpdateTags(List<string> tags = null)
        {
            try
            {
                if(tags != null)
                {
                    _tags = tags;
                }

                if (!string.IsNullOrWhiteSpace(_token))
                {
                    // The task reads _tags, _token and _hubPath when it runs, so values changed
                    // before then are the ones used.
                    Task.Run(() =>
                    {
                        Logger.Instance.LogDiagnostics("Google play services ok!");

                        if (String.IsNullOrWhiteSpace(_hubPath))
                        {
                            var exc = new Exception("Hub path was null or empty");
                            Logger.Instance.LogError(exc);
                            return;
                        }
                        try
                        {
                            // A new hub object is created on every call, replacing the previous
                            // one.
                            _hub = SetupHub();
                        }
                        catch (System.Exception err)
                        {
                            Logger.Instance.LogError(err);
                            return;
                        }

                        //Unregister from notifications hub
                        try
                        {
                            Logger.Instance.LogDiagnostics("Unregistered for notifications");
                            // Sends an unregister only if an earlier call stored a registration
                            // id; cleanTags false keeps the tags just set.
                            UnregisterForNotifications(false);
                        }
                        catch (Exception exc)
                        {
                            Logger.Instance.LogError(exc);
                        }

                        //Register for notifications now that we have a token on all cases
                        try
                        {
                            // Null tags become an empty array, so registration without tags still
                            // happens; e.g. tags ["a","b"] register with both and log "a,b".
                            var regId = _hub.Register(_token, _tags == null ? new string[] { } : _tags.ToArray());
                            _registrationId = regId.RegistrationId;
                            if (_tags != null && _tags.Count > 0)
                            {
                                Logger.Instance.LogDiagnostics("Registered at Hub " + _registrationId + " with " + String.Join(",", _tags));
                            }
                            else
                            {
                                Logger.Instance.LogDiagnostics("Registered at Hub without tags");
                            }
                        }
                        catch (Exception exc)
                        {
                            Logger.Instance.LogError(exc);
                        }
                    });
                }
            }
            catch (System.Exception e)
            {
                Logger.Instance.LogError(e);
            }
        }

        /// <summary>
        /// Checks the hub path, connection string and context in that order and throws for the
        /// first missing one; UpdateTags catches this and stops.
        /// </summary>
        NotificationHub SetupHub()
        {
            Exception e = null;
            if (string.IsNullOrWhiteSpace(_hubPath))
            {
                e = new Exception("Hub path was null or empty");
            }
            else if (string.IsNullOrWhiteSpace(_connectionString))
            {
                e = new Exception("Connection string was null or empty");
            }
            else if (_appContext == null)
            {
                e = new Exception("App context was not set");
            }
            if (e != null)
            {
                throw e;
            }
            return new NotificationHub(_hubPath, _connectionString, _appContext);
        }

        public void UpdateBadge(int number)
        {
            Logger.Instance.LogDiagnostics("Android doesn't update badge");
        }

        /// <summary>
        /// Only UpdateTags calls this, with cleanTags false; without a stored registration id
        /// nothing is sent to the hub.
        /// </summary>
        void UnregisterForNotifications(bool cleanTags = true)
        {
            if (cleanTags)
            {
                _tags = new List<string>();
            }

            if (!String.IsNullOrEmpty(_registrationId))
            {
                try
                {
                    _hub.Unregister();
                    Logger.Instance.LogDiagnostics("Unregistered for tags");
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogError(new Exception("Error calling Unregister: " + ex.Message));
                }
            }
        }
    }
}
