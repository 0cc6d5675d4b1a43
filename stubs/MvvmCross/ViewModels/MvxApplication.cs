// Stands in for MvvmCross (core): the application object (plugins, Initialize, Startup, the app start it
// registers) and the app start that opens the first view model.
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.Plugin;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        void LoadPlugins(IMvxPluginManager pluginManager);
        void Initialize();
        Task Startup();
        void Reset();
    }

    public class MvxApplication : IMvxApplication
    {
        public virtual void LoadPlugins(IMvxPluginManager pluginManager)
        {
        }

        public virtual void Initialize()
        {
        }

        public virtual Task Startup() => Task.CompletedTask;

        public virtual void Reset()
        {
        }

        // Builds the app start right away, so everything its constructor takes must be registered by now.
        protected void RegisterCustomAppStart<TMvxAppStart>() where TMvxAppStart : class, IMvxAppStart
            => Mvx.IoCProvider.ConstructAndRegisterSingleton<IMvxAppStart, TMvxAppStart>();
    }

    public interface IMvxAppStart
    {
        void Start(object hint = null);
        Task StartAsync(object hint = null);
    }

    public abstract class MvxAppStart : IMvxAppStart
    {
        private int _started;

        protected MvxAppStart(IMvxApplication application, IMvxNavigationService navigationService)
        {
            Application = application;
            NavigationService = navigationService;
        }

        protected IMvxApplication Application { get; }
        protected IMvxNavigationService NavigationService { get; }

        public void Start(object hint = null) => StartAsync(hint).GetAwaiter().GetResult();

        // Runs once: the application's Startup, then the first navigation.
        public async Task StartAsync(object hint = null)
        {
            if (Interlocked.CompareExchange(ref _started, 1, 0) == 1) return;
            await Application.Startup().ConfigureAwait(false);
            await NavigateToFirstViewModel(hint).ConfigureAwait(false);
        }

        protected abstract Task NavigateToFirstViewModel(object hint = null);
    }
}
