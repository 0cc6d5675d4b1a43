/*
 * Sends errors and warnings to a tracker resolved from the IoC container and discards debug
 * messages. Error first turns its string args into a keyed dictionary. For network-type exceptions
 * on platforms where connectivity is supported, it adds connection state and a reachability probe
 * of the configured host in the background. Only then does it call LogErrorToService, which is
 * virtual so a subclass can change where errors go.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MideNex.Common.Attributes;
using MideNex.Services.Connectivity;
using MideNex.Core.Constants;
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using MideNex.Shared.Interfaces;
using MideNex.Shared.Exceptions;
using TimeoutException = MideNex.Shared.Exceptions.Timeout.TimeoutException;

namespace MideNex.Core.Services
{   
    [RegisterInterfaceAsLazySingleton]
    public class LogManager : ILogger
    {
        [MvxInject] public IConnectivityService ConnectivityService { get; set; }
        [MvxInject] public IMvxLog MvxLog { get; set; }

        const string ISCONNECTED = "IsConnected";
        const string BASEISREACHABLE = "BaseIsReachable";
        const string PARSEISREACHABLE = "ParseIsReachable";

        [MvxInject] public IEnvironmentVariables EnvironmentVariables { get; set; }

        /// <summary>
        /// Messages passed here are discarded.
        /// </summary>
        public void Debug(string message) 
        {
        }

        public void Error(Exception ex, params string[] args)
        {
            var parameters = ConvertArgsToDictionary(args);

            // Network-type failures are logged in the background with connectivity details; others
            // are logged at once.
            if (ShouldCheckConnectivity(ex))
            {
                // Not awaited: Error returns before the reachability check finishes.
                MvxNotifyTask.Create(LogErrorWithConnectivity(ex, parameters));
            }
            else
            {
                LogErrorToService(ex, parameters);
            }
        }

        private bool ShouldCheckConnectivity(Exception ex)
        {
            return ConnectivityService.IsSupported && 
                    (ex is HttpException ||
                    ex is TimeoutException ||
                    ex is TaskCanceledException ||
                    ex is ObjectDisposedException);
        }

        private async Task LogErrorWithConnectivity(Exception ex, Dictionary<string, string> parameters)
        {

            // Support is checked again when this runs; if it is off, the error is logged with only
            // the Key_n entries.
            if (ConnectivityService.IsSupported)
            {
                // The IsConnected getter may throw; the catch stores placeholder text so the key
                // is always present.
                try
                {
                    // Adding a duplicate key throws, so the args must never produce this key;
                    // ConvertArgsToDictionary only makes "Key_n" keys.
                    parameters.Add(ISCONNECTED, ConnectivityService.IsConnected.ToString());
                }
                catch
                {
                    parameters.Add(ISCONNECTED, "Not able to check connectivity");
                }

                // For StrippedUrl "api.host" and Port 443 this stores "api.host:443 ,
                // reachable:True"; the probe never throws, so LogErrorToService below always runs.
                parameters.Add(BASEISREACHABLE, await HostReachableResult(EnvironmentVariables.StrippedUrl, EnvironmentVariables.Port));
            }

            LogErrorToService(ex, parameters);
        }

        /// <summary>
        /// Always returns a string, so a failed probe still gets logged instead of losing the
        /// error.
        /// </summary>
        private async Task<string> HostReachableResult(string url, int port)
        {
            try
            {
                var result = await ConnectivityService.IsReachable(url, port);
                return $"{url}:{port} , reachable:{result.ToString()}";
            }
            catch
            {
                return $"{url} : {port} , reachable:unable to check";
            }
        }

        internal virtual void LogErrorToService(Exception ex, Dictionary<string, string> parameters)
        {
            // The tracker is looked up on every call, so it only needs to be registered by the
            // time the first error is logged.
            Mvx.IoCProvider.Resolve<Shared.Interfaces.ITracker>()
               .TrackCrash(ex);
        }

        /// <summary>
        /// Warnings skip the args and the connectivity check and are reported through the same
        /// TrackCrash call as errors.
        /// </summary>
        public void Warning(Exception ex, params string[] args)
        {
            Mvx.IoCProvider.Resolve<Shared.Interfaces.ITracker>()
                .TrackCrash(ex);
        }

        /// <summary>
        /// Args become "Key_0", "Key_1"…; for ("A","B") the result is {Key_0:"A", Key_1:"B"}.
        /// </summary>
        private Dictionary<string, string> ConvertArgsToDictionary(string[] args = null)
        {
            // Null arrives only when a caller passes null explicitly; calling with no args gives
            // an empty array, which the loop turns into an empty dictionary.
            if (args == null)
            {
                return new Dictionary<string, string>();
            }

            var parameters = new Dictionary<string, string>();

            for (var i = 0; i < args.Length; i++)
            {
                parameters.Add($"Key_{i}", args[i]);
            }

            return parameters;
        }
    }
}
