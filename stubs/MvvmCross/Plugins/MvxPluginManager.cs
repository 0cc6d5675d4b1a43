// Stands in for MvvmCross (core): plugins and the manager that loads each once, handing a configurable
// plugin its configuration first.
using System;
using System.Collections.Generic;

namespace MvvmCross.Plugin
{
    public interface IMvxPlugin
    {
        void Load();
    }

    public interface IMvxPluginConfiguration
    {
    }

    public interface IMvxConfigurablePlugin : IMvxPlugin
    {
        void Configure(IMvxPluginConfiguration configuration);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class MvxPluginAttribute : Attribute
    {
    }

    public interface IMvxPluginManager
    {
        Func<Type, IMvxPluginConfiguration> ConfigurationSource { get; }
        void EnsurePluginLoaded<TType>(bool forceLoad = false) where TType : IMvxPlugin;
        void EnsurePluginLoaded(Type type, bool forceLoad = false);
    }

    public class MvxPluginManager : IMvxPluginManager
    {
        private readonly HashSet<Type> _loaded = new HashSet<Type>();

        public MvxPluginManager(Func<Type, IMvxPluginConfiguration> configurationSource)
        {
            ConfigurationSource = configurationSource;
        }

        public Func<Type, IMvxPluginConfiguration> ConfigurationSource { get; }

        public void EnsurePluginLoaded<TType>(bool forceLoad = false) where TType : IMvxPlugin
            => EnsurePluginLoaded(typeof(TType), forceLoad);

        public void EnsurePluginLoaded(Type type, bool forceLoad = false)
        {
            lock (_loaded)
            {
                if (!_loaded.Add(type) && !forceLoad) return;
            }
            var plugin = (IMvxPlugin)Mvx.IoCProvider.IoCConstruct(type);
            if (plugin is IMvxConfigurablePlugin configurable)
                configurable.Configure(ConfigurationSource?.Invoke(type));
            plugin.Load();
        }
    }
}
