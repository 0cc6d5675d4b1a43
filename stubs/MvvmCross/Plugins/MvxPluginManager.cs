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
        IEnumerable<Type> LoadedPlugins { get; }
        bool IsPluginLoaded<T>() where T : IMvxPlugin;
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

        public IEnumerable<Type> LoadedPlugins
        {
            get
            {
                lock (_loaded) return new List<Type>(_loaded);
            }
        }

        public bool IsPluginLoaded<T>() where T : IMvxPlugin
        {
            lock (_loaded) return _loaded.Contains(typeof(T));
        }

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
