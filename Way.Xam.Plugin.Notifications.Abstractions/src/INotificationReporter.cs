/*
 * Contract for a sink that receives diagnostic messages and exceptions.
 */
using System;

namespace Way.Xam.Plugin.Notifications.Abstractions
{
    public interface INotificationReporter
    {
        void LogDiagnostics(string message);
        void LogError(Exception ex);

    }
}
