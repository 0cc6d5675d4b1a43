/*
 * Logging contract in which errors and warnings take an exception plus strings, and debug takes a
 * message.
 */
using System;

namespace MideNex.Shared.Interfaces
{
    public interface ILogger
    {
        void Error(Exception ex, params string[] args);
        void Warning(Exception ex, params string[] args);
        void Debug(string message);
    }
}
