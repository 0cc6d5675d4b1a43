/*
 * Exposes one shared log named "ConnectPlugin", resolved once from the IoC container's log
 * provider.
 */
using MvvmCross;
using MvvmCross.Logging;

namespace Fenmenix.Mvx.Plugin.Connect
{
    public static class ConnectLogger
    {
        public static IMvxLog Instance { get; } = MvvmCross.Mvx.IoCProvider.Resolve<IMvxLogProvider>().GetLogFor("ConnectPlugin");
    }
}
