// Stands in for MvvmCross's Android presenter and presentation attributes: finds the view of each view model (the
// activities and fragments typed by it), starts activities through intents (Android keeps the stack of shown screens),
// selects view pager pages, and closes views. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.ViewPager.Widget;
using MvvmCross.Exceptions;
using MvvmCross.IoC;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Presenters.Attributes
{
    public class MvxActivityPresentationAttribute : MvxBasePresentationAttribute
    {
    }

    public class MvxViewPagerFragmentPresentationAttribute : MvxBasePresentationAttribute
    {
        public MvxViewPagerFragmentPresentationAttribute() { }

        public MvxViewPagerFragmentPresentationAttribute(string title, int viewPagerResourceId, Type activityHostViewModelType = null, bool addToBackStack = false)
        {
            Title = title;
            ViewPagerResourceId = viewPagerResourceId;
            ActivityHostViewModelType = activityHostViewModelType;
            AddToBackStack = addToBackStack;
        }

        public string Title { get; set; }
        public int ViewPagerResourceId { get; set; }
        public Type ActivityHostViewModelType { get; set; }
        public bool AddToBackStack { get; set; }
        public bool IsCacheableFragment { get; set; }
    }
}

namespace MvvmCross.Platforms.Android.Presenters
{
    using MvvmCross.Platforms.Android.Presenters.Attributes;

    public interface IMvxAndroidViewPresenter : IMvxViewPresenter
    {
    }

    public class MvxAndroidViewPresenter : MvxViewPresenter, IMvxAndroidViewPresenter
    {
        internal const string LaunchDataKey = "MvxLaunchData";
        static readonly Dictionary<int, MvxViewModelRequest> _pendingRequests = new Dictionary<int, MvxViewModelRequest>();
        static int _nextRequestKey;
        Dictionary<Type, Type> _views;

        public MvxAndroidViewPresenter(IEnumerable<Assembly> androidViewAssemblies)
        {
            AndroidViewAssemblies = androidViewAssemblies.ToList();
        }

        protected IEnumerable<Assembly> AndroidViewAssemblies { get; }

        protected Activity CurrentActivity => Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity;

        /// <summary>The screens shown, bottom first.</summary>
        public IReadOnlyList<Activity> ShownActivities => AndroidHost.Activities;

        /// <summary>The view type of a view model: a non-abstract activity or fragment typed by it (MvxActivity&lt;T&gt;, MvxFragment&lt;T&gt; or a generic base of them).</summary>
        public Type GetViewType(Type viewModelType)
        {
            _views ??= FindViews();
            return _views.TryGetValue(viewModelType, out var viewType)
                ? viewType
                : throw new MvxException($"View Type not found for {viewModelType.FullName}");
        }

        Dictionary<Type, Type> FindViews()
        {
            var views = new Dictionary<Type, Type>();
            foreach (var type in AndroidViewAssemblies.SelectMany(a => a.CreatableTypes()).Where(t => typeof(IMvxView).IsAssignableFrom(t)))
            {
                var viewModelType = type.GetCustomAttribute<MvxBasePresentationAttribute>()?.ViewModelType;
                for (var t = type; viewModelType == null && t != null; t = t.BaseType)
                    if (t.IsGenericType)
                        viewModelType = t.GetGenericArguments().FirstOrDefault(a => typeof(IMvxViewModel).IsAssignableFrom(a));
                if (viewModelType != null && !views.ContainsKey(viewModelType))
                    views[viewModelType] = type;
            }
            return views;
        }

        public override Task<bool> Show(MvxViewModelRequest request)
        {
            var viewType = GetViewType(request.ViewModelType);
            var attribute = viewType.GetCustomAttribute<MvxBasePresentationAttribute>();
            if (attribute is MvxViewPagerFragmentPresentationAttribute pagerAttribute)
                return Task.FromResult(ShowViewPagerFragment(viewType, pagerAttribute, request));
            if (!typeof(Activity).IsAssignableFrom(viewType))
                throw new MvxException($"{viewType.Name} (the view of {request.ViewModelType.Name}) has no presentation attribute this presenter can show");
            ShowIntent(CreateIntentForRequest(request), null);
            return Task.FromResult(true);
        }

        /// <summary>The intent that starts the view model's activity; it carries the request (and so the view model instance).</summary>
        protected virtual Intent CreateIntentForRequest(MvxViewModelRequest request)
        {
            var intent = new Intent(Application.Context, GetViewType(request.ViewModelType));
            lock (_pendingRequests)
            {
                _pendingRequests[++_nextRequestKey] = request;
                intent.PutExtra(LaunchDataKey, _nextRequestKey);
            }
            if (CurrentActivity == null)
                intent.AddFlags(ActivityFlags.NewTask);
            return intent;
        }

        protected void ShowIntent(Intent intent, Bundle bundle)
        {
            // The bundle argument is ignored in this stub, unlike MvvmCross, which passes it to
            // StartActivity as the activity options.
            var activity = CurrentActivity;
            if (activity != null)
                activity.StartActivity(intent);
            else
                Application.Context.StartActivity(intent);
        }

        /// <summary>The view model for an activity started by this presenter: the one the request carries, else loaded.</summary>
        internal static IMvxViewModel LoadViewModel(Intent intent)
        {
            MvxViewModelRequest request;
            lock (_pendingRequests)
            {
                var key = intent?.GetIntExtra(LaunchDataKey, 0) ?? 0;
                // Each request is taken only once, so an activity made again from the same intent
                // (as after a configuration change) gets null here, unlike MvvmCross, which loads
                // a view model again from the intent.
                if (!_pendingRequests.Remove(key, out request))
                    return null;
            }
            return LoadViewModel(request);
        }

        internal static IMvxViewModel LoadViewModel(MvxViewModelRequest request)
            => request is MvxViewModelInstanceRequest instance && instance.ViewModelInstance != null
                ? instance.ViewModelInstance
                : Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request, null);

        /// <summary>
        /// Shows the host activity if it is not shown yet, then selects the fragment's page in the pager with the attribute's
        /// id (adding the page when the pager's adapter does not have it).
        /// </summary>
        protected virtual bool ShowViewPagerFragment(Type viewType, MvxViewPagerFragmentPresentationAttribute attribute, MvxViewModelRequest request)
        {
            var hostType = attribute.ActivityHostViewModelType == null ? null : GetViewType(attribute.ActivityHostViewModelType);
            var host = hostType == null ? CurrentActivity : AndroidHost.Activities.LastOrDefault(a => a.GetType() == hostType);
            if (host == null)
            {
                Show(new MvxViewModelRequest(attribute.ActivityHostViewModelType)).GetAwaiter().GetResult();
                host = AndroidHost.Activities.LastOrDefault(a => a.GetType() == hostType);
            }
            else if (host != CurrentActivity)
                ShowIntent(new Intent(Application.Context, hostType).AddFlags(ActivityFlags.ClearTop), null);
            var pager = host?.ContentView?.FindExistingViewById(attribute.ViewPagerResourceId) as ViewPager;
            // A pager without a caching adapter throws in this stub, unlike MvvmCross, which gives
            // the pager a new adapter holding the fragment.
            if (!(pager?.Adapter is MvxCachingFragmentPagerAdapter adapter))
                throw new MvxException($"ViewPager with id {attribute.ViewPagerResourceId} (for {viewType.Name}) not found in {host?.GetType().Name}");
            var index = adapter.FragmentsInfo.FindIndex(f => f.FragmentType == viewType);
            if (index < 0)
            {
                adapter.FragmentsInfo.Add(new MvxViewPagerFragmentInfo(attribute.Title, attribute.Title, viewType, request));
                index = adapter.FragmentsInfo.Count - 1;
            }
            pager.SetCurrentItem(index, true);
            return true;
        }

        /// <summary>Finishes the activity showing the view model; false when none does.</summary>
        public override Task<bool> Close(IMvxViewModel viewModel)
        {
            // This stub finishes any activity in the stack that shows the view model and does not
            // look at fragments, unlike MvvmCross, which finishes only the current top activity
            // when it shows the view model and closes fragments through their host.
            var activity = AndroidHost.Activities.LastOrDefault(a => (a as IMvxView)?.ViewModel == viewModel);
            activity?.Finish();
            return Task.FromResult(activity != null);
        }

        public override Task<bool> ChangePresentation(MvxPresentationHint hint) => base.ChangePresentation(hint);
    }
}
