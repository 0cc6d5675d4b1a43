// Stands in for MvvmCross's Android views: activities and fragments showing a view model (its ViewCreated/ViewAppearing/
// ViewAppeared/ViewDisappearing/ViewDisappeared/ViewDestroy follow their lifecycle), the splash screen that runs the setup
// and starts the app, and the caching view pager adapters.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.ViewPager.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Core;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Android.Views
{
    public interface IMvxAndroidView : IMvxView, IMvxBindingContextOwner
    {
    }

    public abstract class MvxActivity : AppCompatActivity, IMvxAndroidView
    {
        IMvxViewModel _viewModel;

        protected MvxActivity()
        {
            BindingContext = new MvxAndroidBindingContext(this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                BindingContext.DataContext = value;
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ViewModel ??= MvxAndroidViewPresenter.LoadViewModel(Intent);
            ViewModel?.ViewCreated();
        }

        /// <summary>
        /// ViewAppearing runs here just before ViewAppeared, unlike MvvmCross, which runs it in
        /// OnStart.
        /// </summary>
        protected override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppearing();
            ViewModel?.ViewAppeared();
        }

        protected override void OnPause()
        {
            ViewModel?.ViewDisappearing();
            base.OnPause();
        }

        protected override void OnStop()
        {
            ViewModel?.ViewDisappeared();
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            ViewModel?.ViewDestroy(IsFinishing);
            base.OnDestroy();
        }
    }

    public abstract class MvxActivity<TViewModel> : MvxActivity where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }

    /// <summary>The launcher: runs the setup (once per process) and, when first resumed, starts the registered app start with GetAppStartHint.</summary>
    public abstract class MvxSplashScreenActivity : MvxActivity
    {
        readonly int _resourceId;
        bool _started;

        protected MvxSplashScreenActivity(int resourceId)
        {
            _resourceId = resourceId;
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(_resourceId);
            MvxAndroidSetup.EnsureInitialized(ApplicationContext, GetType().Assembly);
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (_started)
                return;
            _started = true;
            // GetAppStartHint gets no argument here, so the default hint is null, unlike
            // MvvmCross, which passes it the bundle from OnCreate.
            Mvx.IoCProvider.Resolve<IMvxAppStart>().Start(GetAppStartHint());
        }

        protected virtual object GetAppStartHint(object hint = null) => hint;
    }
}

namespace MvvmCross.Platforms.Android.Views.Fragments
{
    public interface IMvxFragmentView : IMvxView, IMvxBindingContextOwner
    {
    }

    public class MvxFragment : Fragment, IMvxFragmentView
    {
        IMvxViewModel _viewModel;

        public MvxFragment()
        {
            BindingContext = new MvxAndroidBindingContext(this);
        }

        public IMvxBindingContext BindingContext { get; set; }

        public IMvxViewModel ViewModel
        {
            get => _viewModel;
            set
            {
                _viewModel = value;
                BindingContext.DataContext = value;
            }
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // A fragment whose view model was not set before OnCreate keeps none in this stub,
            // unlike MvvmCross, which loads one for it.
            ViewModel?.ViewCreated();
        }

        public override void OnResume()
        {
            base.OnResume();
            ViewModel?.ViewAppearing();
            ViewModel?.ViewAppeared();
        }

        public override void OnPause()
        {
            ViewModel?.ViewDisappearing();
            base.OnPause();
        }

        public override void OnStop()
        {
            ViewModel?.ViewDisappeared();
            base.OnStop();
        }

        public override void OnDestroy()
        {
            ViewModel?.ViewDestroy();
            base.OnDestroy();
        }
    }

    public class MvxFragment<TViewModel> : MvxFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}

namespace MvvmCross.Platforms.Android.Views.ViewPager
{
    public class MvxViewPagerFragmentInfo
    {
        public MvxViewPagerFragmentInfo(string title, string tag, Type fragmentType, MvxViewModelRequest request)
        {
            Title = title;
            Tag = tag;
            FragmentType = fragmentType;
            Request = request;
        }

        public string Title { get; set; }
        public string Tag { get; set; }
        public Type FragmentType { get; set; }
        public MvxViewModelRequest Request { get; set; }
        internal Fragment CachedFragment { get; set; }
    }

    /// <summary>One fragment per page, made once and kept: GetItem returns the page's fragment with its view model set.</summary>
    public class MvxCachingFragmentPagerAdapter : PagerAdapter
    {
        readonly FragmentManager _fragmentManager;

        public MvxCachingFragmentPagerAdapter(Context context, FragmentManager fragmentManager, IEnumerable<MvxViewPagerFragmentInfo> fragmentsInfo)
        {
            _fragmentManager = fragmentManager;
            FragmentsInfo = fragmentsInfo.ToList();
        }

        public List<MvxViewPagerFragmentInfo> FragmentsInfo { get; }
        public override int Count => FragmentsInfo.Count;
        public override string GetPageTitle(int position) => FragmentsInfo[position].Title;

        public Fragment GetItem(int position, Fragment.SavedState fragmentSavedState = null)
        {
            var info = FragmentsInfo[position];
            if (info.CachedFragment == null)
            {
                var fragment = (Fragment)Activator.CreateInstance(info.FragmentType);
                if (fragment is IMvxView view && info.Request != null)
                    view.ViewModel = MvxAndroidViewPresenter.LoadViewModel(info.Request);
                info.CachedFragment = fragment;
            }
            return info.CachedFragment;
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            var fragment = GetItem(position);
            if (!fragment.IsAdded)
                _fragmentManager.Add(container, fragment, FragmentsInfo[position].Tag);
            return fragment;
        }
    }

    /// <summary>
    /// This class is identical to its base in this stub, and neither adapter saves or restores the
    /// pages' fragment state, unlike MvvmCross's caching adapters, which keep that state across
    /// recreation.
    /// </summary>
    public class MvxCachingFragmentStatePagerAdapter : MvxCachingFragmentPagerAdapter
    {
        public MvxCachingFragmentStatePagerAdapter(Context context, FragmentManager fragmentManager, List<MvxViewPagerFragmentInfo> fragmentsInfo)
            : base(context, fragmentManager, fragmentsInfo)
        {
        }
    }
}
