// Stands in for MvvmCross (core): logging, with a provider that writes to the console.
using System;

namespace MvvmCross.Logging
{
    public enum MvxLogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    public interface IMvxLog
    {
        bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
        bool IsLogLevelEnabled(MvxLogLevel logLevel);
    }

    public interface IMvxLogProvider
    {
        IMvxLog GetLogFor(Type type);
        IMvxLog GetLogFor(string name);
    }

    /// <summary>
    /// Only Trace and Error here; MvvmCross also has Debug, Info, Warn, Fatal and overloads taking
    /// an exception.
    /// </summary>
    public static class MvxLogExtensions
    {
        public static void Trace(this IMvxLog logger, string message, params object[] args)
            => logger.Log(MvxLogLevel.Trace, () => message, null, args);

        public static void Error(this IMvxLog logger, string message, params object[] args)
            => logger.Log(MvxLogLevel.Error, () => message, null, args);
    }
}

namespace MvvmCross.Logging.LogProviders
{
    public class ConsoleLogProvider : IMvxLogProvider
    {
        public IMvxLog GetLogFor(Type type) => new ConsoleLog(type.Name);

        public IMvxLog GetLogFor(string name) => new ConsoleLog(name);

        private class ConsoleLog : IMvxLog
        {
            private readonly string _name;

            public ConsoleLog(string name)
            {
                _name = name;
            }

            public bool IsLogLevelEnabled(MvxLogLevel logLevel) => true;

            public bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
            {
                if (messageFunc == null) return true;
                var message = messageFunc();
                if (formatParameters != null && formatParameters.Length > 0) message = string.Format(message, formatParameters);
                Console.WriteLine($"[{logLevel}] {_name} - {message}{(exception == null ? "" : " " + exception)}");
                return true;
            }
        }
    }
}
