// Stands in for MvvmCross (core): navigation. It builds the view model through the loader (IoC, Prepare,
// Prepare(param), Initialize), hands the request to the view presenter registered in the IoC, waits for
// Initialize and raises the events; a result navigation ends when the view model is closed with its result.
// Paths are routed by [assembly: MvxNavigation(typeof(ViewModel), "regex")] attributes of the loaded assemblies.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationCache
    {
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class MvxNavigationAttribute : Attribute
    {
        public MvxNavigationAttribute(Type viewModelOrFacade, string uriRegex)
        {
            ViewModelOrFacade = viewModelOrFacade;
            UriRegex = uriRegex;
        }

        public Type ViewModelOrFacade { get; }
        public string UriRegex { get; }
    }

    public class MvxNavigationService : IMvxNavigationService
    {
        private readonly ConditionalWeakTable<IMvxViewModel, TaskCompletionSource<object>> _results =
            new ConditionalWeakTable<IMvxViewModel, TaskCompletionSource<object>>();

        public MvxNavigationService(IMvxNavigationCache navigationCache = null, IMvxViewModelLoader viewModelLoader = null)
        {
            NavigationCache = navigationCache;
            ViewModelLoader = viewModelLoader ?? new MvxViewModelLoader();
        }

        public event BeforeNavigateEventHandler BeforeNavigate;
        public event AfterNavigateEventHandler AfterNavigate;
        public event BeforeCloseEventHandler BeforeClose;
        public event AfterCloseEventHandler AfterClose;
        public event BeforeChangePresentationEventHandler BeforeChangePresentation;
        public event AfterChangePresentationEventHandler AfterChangePresentation;

        protected IMvxNavigationCache NavigationCache { get; }
        protected IMvxViewModelLoader ViewModelLoader { get; }
        protected virtual IMvxViewPresenter ViewPresenter => Mvx.IoCProvider.Resolve<IMvxViewPresenter>();
        protected static Dictionary<Regex, Type> Routes { get; } = new Dictionary<Regex, Type>();

        public static void LoadRoutes(IEnumerable<Assembly> assemblies)
        {
            lock (Routes)
            {
                Routes.Clear();
                foreach (var attribute in assemblies.SelectMany(a => a.GetCustomAttributes<MvxNavigationAttribute>()))
                    Routes[new Regex(attribute.UriRegex, RegexOptions.CultureInvariant | RegexOptions.IgnoreCase | RegexOptions.Singleline)] =
                        attribute.ViewModelOrFacade;
            }
        }

        private static Type FindRoute(string path)
        {
            lock (Routes) return Routes.FirstOrDefault(route => route.Key.IsMatch(path)).Value;
        }

        public Task<bool> CanNavigate(string path) => Task.FromResult(FindRoute(path) != null);

        /// <summary>
        /// The route's type is navigated to as the view model itself, and the regex's captured
        /// groups are not passed on; MvvmCross hands the captured values to the view model and asks
        /// a facade type for the view model to show.
        /// </summary>
        public Task<bool> Navigate(string path, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var viewModelType = FindRoute(path);
            return viewModelType == null
                ? Task.FromResult(false)
                : Navigate(viewModelType, presentationBundle, cancellationToken);
        }

        public Task<bool> Navigate(IMvxViewModel viewModel, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var request = new MvxViewModelInstanceRequest(viewModel);
            ViewModelLoader.LoadViewModel(request, null);
            return Navigate(request, viewModel, presentationBundle, cancellationToken);
        }

        public Task<bool> Navigate(Type viewModelType, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var request = new MvxViewModelInstanceRequest(viewModelType);
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, null);
            return Navigate(request, request.ViewModelInstance, presentationBundle, cancellationToken);
        }

        public Task<bool> Navigate<TParameter>(Type viewModelType, TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
        {
            var request = new MvxViewModelInstanceRequest(viewModelType);
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, param, null);
            return Navigate(request, request.ViewModelInstance, presentationBundle, cancellationToken);
        }

        public Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel
            => Navigate(typeof(TViewModel), presentationBundle, cancellationToken);

        public Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModel<TParameter>
            => Navigate(typeof(TViewModel), param, presentationBundle, cancellationToken);

        public async Task<TResult> Navigate<TViewModel, TResult>(IMvxBundle presentationBundle = null, CancellationToken cancellationToken = default)
            where TViewModel : IMvxViewModelResult<TResult>
        {
            var request = new MvxViewModelInstanceRequest(typeof(TViewModel));
            var viewModel = (IMvxViewModelResult<TResult>)ViewModelLoader.LoadViewModel(request, null);
            request.ViewModelInstance = viewModel;

            var closed = new TaskCompletionSource<object>();
            viewModel.CloseCompletionSource = closed;
            _results.AddOrUpdate(viewModel, closed);
            using (cancellationToken.Register(() => closed.TrySetCanceled()))
            {
                if (!await Navigate(request, viewModel, presentationBundle, cancellationToken).ConfigureAwait(false))
                    return default;
                try
                {
                    return await closed.Task.ConfigureAwait(false) is TResult result ? result : default;
                }
                catch (OperationCanceledException)
                {
                    return default;
                }
            }
        }

        protected virtual async Task<bool> Navigate(MvxViewModelRequest request, IMvxViewModel viewModel, IMvxBundle presentationBundle, CancellationToken cancellationToken)
        {
            var args = new MvxNavigateEventArgs(viewModel, NavigationMode.Show, cancellationToken);
            BeforeNavigate?.Invoke(this, args);
            if (args.Cancel) return false;

            if (presentationBundle != null) request.PresentationValues = presentationBundle.Data;
            // The request goes straight to the presenter on the calling thread; MvvmCross passes
            // it through the view dispatcher, which runs the presenter on the UI thread.
            if (!await ViewPresenter.Show(request).ConfigureAwait(false)) return false;

            if (viewModel.InitializeTask?.Task != null)
                await viewModel.InitializeTask.Task.ConfigureAwait(false);

            AfterNavigate?.Invoke(this, args);
            return true;
        }

        public virtual async Task<bool> Close(IMvxViewModel viewModel, CancellationToken cancellationToken = default)
        {
            var args = new MvxNavigateEventArgs(viewModel, NavigationMode.Close, cancellationToken);
            BeforeClose?.Invoke(this, args);
            if (args.Cancel) return false;

            // The presenter's Close is called directly; MvvmCross instead sends a close
            // presentation hint for the view model through the view dispatcher.
            var closed = await ViewPresenter.Close(viewModel).ConfigureAwait(false);
            AfterClose?.Invoke(this, args);
            return closed;
        }

        // The view model's completion source is taken off it while closing, so the view going away cannot
        // cancel it; it gets the result once the close succeeded.
        public virtual async Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result, CancellationToken cancellationToken = default)
        {
            var completion = _results.TryGetValue(viewModel, out var stored) ? stored : viewModel.CloseCompletionSource;
            viewModel.CloseCompletionSource = null;
            if (!await Close((IMvxViewModel)viewModel, cancellationToken).ConfigureAwait(false))
            {
                viewModel.CloseCompletionSource = completion;
                return false;
            }
            _results.Remove(viewModel);
            completion?.TrySetResult(result);
            return true;
        }

        public virtual async Task<bool> ChangePresentation(MvxPresentationHint hint, CancellationToken cancellationToken = default)
        {
            var args = new ChangePresentationEventArgs(hint, cancellationToken);
            BeforeChangePresentation?.Invoke(this, args);
            if (args.Cancel) return false;

            args.Result = await ViewPresenter.ChangePresentation(hint).ConfigureAwait(false);
            AfterChangePresentation?.Invoke(this, args);
            return args.Result.Value;
        }
    }
}
