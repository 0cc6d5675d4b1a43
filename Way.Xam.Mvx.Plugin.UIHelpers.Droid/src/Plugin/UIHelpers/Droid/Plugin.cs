/*
 * Wires the Android UI helpers into MvvmCross. Load registers a DroidUIHelpersPlugin singleton,
 * then defers converter setup until an IMvxValueConverterRegistry exists. The callback then scans
 * the assemblies holding three converter types and adds or overwrites every converter found there.
 */
using System.Reflection;
using MvvmCross;
using MvvmCross.Converters;
using MvvmCross.Plugin;
using Way.Xam.Mvx.Plugin.UIHelpers.Droid;

namespace Way.Xam.Mvx.Plugin.UIHelpers.Droid {
    [MvxPlugin]
    public class Plugin : IMvxPlugin {
        public void Load() {
            var uiHelperePlugin = new DroidUIHelpersPlugin();
            MvvmCross.Mvx.IoCProvider.RegisterSingleton<IUIHelpersPlugin>(uiHelperePlugin);

            // Waiting for the callback means the registry is never resolved before it has been
            // registered.
            MvvmCross.Mvx.IoCProvider.CallbackWhenRegistered<IMvxValueConverterRegistry>(RegisterValueConverters);
        }

        private void RegisterValueConverters() {
            IMvxValueConverterRegistry converterRegistry = MvvmCross.Mvx.IoCProvider.Resolve<IMvxValueConverterRegistry>();

            converterRegistry.AddOrOverwriteFrom(typeof(AndroidResourceNameConverter).GetTypeInfo().Assembly);
            converterRegistry.AddOrOverwriteFrom(typeof(FormatDateConverter).GetTypeInfo().Assembly);
            converterRegistry.AddOrOverwriteFrom(typeof(FormatTimeConverter).GetTypeInfo().Assembly);
        }
    }
}
