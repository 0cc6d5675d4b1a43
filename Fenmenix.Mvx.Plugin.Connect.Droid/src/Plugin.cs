/*
 * When MvvmCross loads this plugin, it registers one shared DroidConnectPlugin instance as the
 * IConnectPlugin singleton.
 */
using MvvmCross;
using MvvmCross.Plugin;

namespace Fenmenix.Mvx.Plugin.Connect.Droid
{
    [MvxPlugin]
    public class Plugin
        : IMvxPlugin
    {
        public void Load()
        {
            var plugin = new DroidConnectPlugin();
            MvvmCross.Mvx.IoCProvider.RegisterSingleton<IConnectPlugin>(plugin);
        }
    }
}
