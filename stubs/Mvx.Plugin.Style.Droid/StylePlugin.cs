// Stands in for Mvx.Plugin.Style's Android part: the plugin (registers the asset plugin with its configuration) and the
// binding builder the Android setup uses.
using MvvmCross;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Plugin;
using Mvx.Plugin.Style.Plugin;

namespace Mvx.Plugin.Style.Droid.Plugin
{
    [MvxPlugin]
    public class Plugin : IMvxConfigurablePlugin
    {
        public StyleConfiguration Configuration { get; private set; } = new StyleConfiguration();

        public void Configure(IMvxPluginConfiguration configuration)
        {
            if (configuration is StyleConfiguration style)
                Configuration = style;
        }

        public void Load()
        {
            MvvmCross.Mvx.IoCProvider.RegisterSingleton(Configuration);
            if (!MvvmCross.Mvx.IoCProvider.CanResolve<IAssetPlugin>())
                MvvmCross.Mvx.IoCProvider.RegisterSingleton<IAssetPlugin>(new AssetPlugin());
        }
    }
}

namespace Mvx.Plugin.Style.Droid.BindingSetup
{
    public class MvxAndroidStyleBindingBuilder : MvxAndroidBindingBuilder
    {
    }
}

namespace Mvx.Plugin.Style.Droid.Binding.Target
{
    internal class Anchor { }
}
