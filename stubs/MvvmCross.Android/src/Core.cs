// Stands in for MvvmCross's Android platform: the setup (MvxAndroidSetup) that runs MvvmCross's start steps in order and
// calls the app's overrides, and the current top activity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target.Construction;
using MvvmCross.Converters;
using MvvmCross.Core;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Platforms.Android.Binding;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Plugin;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android
{
    public interface IMvxAndroidCurrentTopActivity
    {
        Activity Activity { get; }
    }

    /// <summary>The activity on top of the stack Android keeps.</summary>
    public class MvxAndroidCurrentTopActivity : IMvxAndroidCurrentTopActivity
    {
        public Activity Activity => AndroidHost.TopActivity;
    }
}

namespace MvvmCross.Platforms.Android.Core
{
    public abstract class MvxAndroidSetup : IMvxSetup
    {
        static MvxAndroidSetup _instance;
        IMvxApplication _app;

        protected Context ApplicationContext { get; private set; }
        public bool IsInitialized { get; private set; }

        /// <summary>
        /// The setup of the process, made and run once: the app's subclass of MvxAndroidSetup, found in the assembly of the
        /// activity that asks (the splash screen).
        /// </summary>
        public static MvxAndroidSetup EnsureInitialized(Context applicationContext, Assembly viewAssembly)
        {
            if (_instance != null)
                return _instance;
            var setupType = viewAssembly.GetTypes().FirstOrDefault(t => typeof(MvxAndroidSetup).IsAssignableFrom(t) && !t.IsAbstract)
                ?? throw new Exceptions.MvxException($"No setup (a subclass of MvxAndroidSetup) found in {viewAssembly.GetName().Name}");
            _instance = (MvxAndroidSetup)Activator.CreateInstance(setupType);
            _instance.PlatformInitialize(applicationContext);
            // Both start steps run at once on the caller's thread in this stub, unlike MvvmCross,
            // whose splash screen runs the secondary step on a background task and is told when it
            // ends.
            _instance.InitializePrimary();
            _instance.InitializeSecondary();
            return _instance;
        }

        public virtual void PlatformInitialize(Context applicationContext) => ApplicationContext = applicationContext;

        public virtual void InitializePrimary()
        {
            var ioc = MvxIoCProvider.Initialize(CreateIocOptions());
            RegisterDefaultSetupDependencies(ioc);
            InitializePlatformServices();
        }

        public virtual void InitializeSecondary()
        {
            InitializeFirstChance();
            var pluginManager = new MvxPluginManager(GetPluginConfiguration);
            Mvx.IoCProvider.RegisterSingleton<IMvxPluginManager>(pluginManager);
            LoadPlugins(pluginManager);
            _app = CreateApp();
            Mvx.IoCProvider.RegisterSingleton(_app);
            var loader = new MvxViewModelLoader();
            Mvx.IoCProvider.RegisterSingleton<IMvxViewModelLoader>(loader);
            Mvx.IoCProvider.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService(null, loader));
            MvxNavigationService.LoadRoutes(GetViewModelAssemblies());
            InitializeBindingBuilder();
            var presenter = CreateViewPresenter();
            Mvx.IoCProvider.RegisterSingleton<IMvxViewPresenter>(presenter);
            Mvx.IoCProvider.RegisterSingleton<IMvxAndroidViewPresenter>(presenter);
            _app.LoadPlugins(pluginManager);
            _app.Initialize();
            InitializeLastChance();
            IsInitialized = true;
        }

        protected virtual IMvxIocOptions CreateIocOptions() => new MvxIocOptions();

        protected virtual void RegisterDefaultSetupDependencies(IMvxIoCProvider iocProvider)
        {
            iocProvider.RegisterSingleton<IMvxSetup>(this);
            iocProvider.RegisterSingleton<IMvxAndroidCurrentTopActivity>(new MvxAndroidCurrentTopActivity());
        }

        protected virtual void InitializePlatformServices() { }
        protected virtual void InitializeFirstChance() { }
        protected virtual void InitializeLastChance() { }
        protected abstract IMvxApplication CreateApp();
        protected virtual IMvxAndroidViewPresenter CreateViewPresenter() => new MvxAndroidViewPresenter(AndroidViewAssemblies);
        protected virtual IMvxPluginConfiguration GetPluginConfiguration(Type plugin) => null;
        protected virtual IMvxNameMapping CreateViewToViewModelNaming() => new MvxPostfixAwareViewToViewModelNameMapping("View", "Activity", "Fragment");
        protected virtual MvxBindingBuilder CreateBindingBuilder() => new MvxAndroidBindingBuilder();
        protected virtual void FillTargetFactories(IMvxTargetBindingFactoryRegistry registry) { }

        protected virtual void FillValueConverters(IMvxValueConverterRegistry registry)
        {
            foreach (var assembly in GetViewModelAssemblies().Concat(AndroidViewAssemblies).Distinct())
                registry.AddOrOverwriteFrom(assembly);
        }

        /// <summary>The assemblies holding the activities and fragments: the setup's own.</summary>
        protected virtual IEnumerable<Assembly> AndroidViewAssemblies => new[] { GetType().Assembly };

        protected virtual IEnumerable<Assembly> GetViewModelAssemblies() => new[] { (_app?.GetType() ?? GetType()).Assembly };

        void InitializeBindingBuilder()
        {
            CreateBindingBuilder().DoRegistration();
            FillTargetFactories(Mvx.IoCProvider.Resolve<IMvxTargetBindingFactoryRegistry>());
            FillValueConverters(Mvx.IoCProvider.Resolve<IMvxValueConverterRegistry>());
        }

        /// <summary>Loads each [MvxPlugin] class of the app's assemblies and the assemblies they reference.</summary>
        protected virtual void LoadPlugins(IMvxPluginManager pluginManager)
        {
            var assemblies = new HashSet<Assembly>(AndroidViewAssemblies.Concat(GetViewModelAssemblies()));
            foreach (var assembly in assemblies.ToList())
                foreach (var name in assembly.GetReferencedAssemblies())
                {
                    try { assemblies.Add(Assembly.Load(name)); } catch (Exception) { }
                }
            foreach (var type in assemblies.SelectMany(a => a.CreatableTypes()).Where(t => typeof(IMvxPlugin).IsAssignableFrom(t) && t.GetCustomAttribute<MvxPluginAttribute>() != null))
                pluginManager.EnsurePluginLoaded(type);
        }
    }
}
