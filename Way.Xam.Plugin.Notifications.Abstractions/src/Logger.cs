/*
 * A lazily created shared Logger forwards diagnostics and errors to the reporter last passed to
 * SetLogger, and silently drops them until one is set.
 */
using System;

namespace Way.Xam.Plugin.Notifications.Abstractions
{

    public class Logger : INotificationReporter
    {

        #region Singleton
        static readonly Lazy<Logger> instance = new Lazy<Logger>(() => new Logger());
        public static Logger Instance { get { return instance.Value; } }
        #endregion

        INotificationReporter _logger;
        /// <summary>
        /// Replaces any earlier reporter, and passing null turns forwarding off again.
        /// </summary>
        public void SetLogger(INotificationReporter logger)
        {
            _logger = logger;
        }



        public void LogError(Exception ex)
        {
            if (_logger != null)
            {
                _logger.LogError(ex);
            }
        }

        public void LogDiagnostics(string message)
        {
            if (_logger != null)
            {
                _logger.LogDiagnostics(message);
            }
        }


    }
}
