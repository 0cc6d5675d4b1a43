/*
 * Hosts two pager tabs, timeline at position 0 and friends at 1; the pager is non-swipeable and
 * disabled, so tabs change only through the segmented control or SetTab. A static Instance lets
 * other code select a tab: SetTabStatic applies the tab at once when a view exists, or stores it
 * in _presetTab for the next OnCreateView. Each selection resumes the chosen page's view model,
 * remembers it as current and runs its TrackViewCommand.
 */
using System;
using AndroidX.ViewPager.Widget;
using Android.Views;
using Android.OS;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System.Collections.Generic;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MideNex.Core.ViewModels;
using MideNex.Shared.Interfaces;
using MvvmCross;
using MideNex.ViewModels.Friends;

namespace MideNex.Droid
{
    [MvxViewPagerFragmentPresentation("", Resource.Id.buttonNavigation, typeof(Core.ViewModels.MainViewModel), false, IsCacheableFragment = true)]
    public class FriendsHostFragment : BaseFragment<FriendsHostViewModel>
    {
		private NonSwipeableViewPager _viewPager;
		private View _view;
		private BaseSegmentedControl _switch;
        /// <summary>
        /// Set by SetTabStatic when no view exists and never reset, so every later view creation
        /// opens on the last tab requested.
        /// </summary>
        private static int _presetTab = 0;
        /// <summary>
        /// The live fragment with a view; it is registered in OnCreateView and cleared in
        /// OnDestroyView.
        /// </summary>
        private static FriendsHostFragment Instance;
        private static BaseViewModel _currentViewModel;

		public static void SetTabStatic(int presetTab)
		{
            if (Instance != null)
            {
				Instance.SetTab(presetTab);
            }
            else
            {
                _presetTab = presetTab;
            }
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
            Instance = this;
			_view = base.OnCreateView(inflater, container, savedInstanceState);

			_viewPager = _view.FindViewById<NonSwipeableViewPager>(Resource.Id.pager);
			_viewPager.Enabled = false;
			_switch = _view.FindViewById<BaseSegmentedControl>(Resource.Id.segmentController);

            CreateTabAdapter();

			try
			{
				_switch.SwitchViewCommand = new MvxCommand(() =>
				{
					// Toggles between the two tabs: tab 0 goes to 1, and any other tab goes to 0.
					int index = _viewPager.CurrentItem == 0 ? 1 : 0;
					SetTab(index);
				});

				SetTab(_presetTab);
			}
			catch (Exception e)
			{
				// A failure while wiring the switch or selecting the preset tab is logged, and the
				// view is still returned.
				Mvx.IoCProvider.Resolve<ILogger>().Error(e, new[] { nameof(FriendsHostFragment), nameof(OnCreateView) });
			}

			return _view;
		}

		public override void OnDestroyView()
		{
			// Clears the static reference only if no newer fragment has taken it over.
			if (Instance == this)
			{
				Instance = null;
			}
			base.OnDestroyView();
		}

		public void SetTab(int position)
		{
			_viewPager.SetCurrentItem(position, false);
			_switch.FirstSegmentOpen = position == 0;
            // Fetches the page fragment for the position through the caching adapter so that its
            // view model can be resumed and tracked.
            var fragment = (_viewPager.Adapter as MvxCachingFragmentPagerAdapter).GetItem(position, null) as MvxFragment;
            (fragment.ViewModel as IFriendsHostChildViewModel).Resume();
            _currentViewModel = fragment.ViewModel as BaseViewModel;
            TrackTab();
		}

        public void TrackTab()
        {
            _currentViewModel.TrackViewCommand.Execute();
        }

		private MvxViewPagerFragmentInfo CreateTab(string title, Type viewmodelType, Type fragmentType, int? icon = null)
		{
			// The page receives the host view model's existing child instance for the type, taken
			// from ViewModel.ViewModels, instead of a newly created view model.
			return new MvxViewPagerFragmentInfo(title, title, fragmentType, new MvxViewModelInstanceRequest(ViewModel.ViewModels[viewmodelType]));
		}

		private void CreateTabAdapter()
		{
            try{
				// The adapter is built for each new pager view and is not replaced on a pager that
				// already has one.
				if (_viewPager != null && (!_tabsCreated || _viewPager.Adapter == null))
				{
                    var tabs = new List<MvxViewPagerFragmentInfo>
                    {
						CreateTab(TimelineViewModel.StaticTitle, typeof(TimelineViewModel), typeof(TimeLineFragment)),
						CreateTab(FriendsViewModel.StaticTitle, typeof(FriendsViewModel), typeof(FriendsFragment)),
                    };

                    _viewPager.Adapter = new MvxCachingFragmentStatePagerAdapter(Activity, ChildFragmentManager, tabs);
					_tabsCreated = true;
				}
			}
			catch(Exception e)
			{
				Mvx.IoCProvider.Resolve<ILogger>().Error(e, new[] { nameof(FriendsHostFragment), nameof(CreateTabAdapter)});
			}
		}
        /// <summary>
        /// Guards against replacing the adapter, and with it the cached page fragments, on a pager
        /// that already has one.
        /// </summary>
        bool _tabsCreated = false;

        /// <summary>
        /// Hides the shadow with Invisible, so it keeps its space, and empties the toolbar
        /// placeholder.
        /// </summary>
        public override void ClearToolbar(View shadowLayout, ViewGroup toolbarplaceholder)
        {
            shadowLayout.Visibility = ViewStates.Invisible;
            toolbarplaceholder.RemoveAllViews();
        }

        public override void InitAdditionalToolbarView(View view)
		{
            try{
				var addFriend = view.FindViewById<CustomButton>(Resource.Id.buttonRight);
				addFriend.Click += (sender, e) =>
				{
					ViewModel.AddFriendCommand.Execute();
				};
			}
			catch (Exception e)
			{
				Mvx.IoCProvider.Resolve<ILogger>().Error(e, new[] { nameof(FriendsHostFragment), nameof(InitAdditionalToolbarView) });
			}
		}

		/// <summary>
		/// Layout id passed to the base fragment; its view must contain the pager and the segmented
		/// control that OnCreateView looks up.
		/// </summary>
		protected override int FragmentId
		{
			get
			{
				return Resource.Layout.friends_host_fragment;
			}
		}
	}
}
