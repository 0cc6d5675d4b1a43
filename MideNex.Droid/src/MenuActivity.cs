/*
 * Hosts the main screen, in portrait only, as a ViewPager with four tabs whose fragments are
 * created by MvvmCross from view model types. OnCreate inflates the layout, installs the toolbar,
 * builds the pager adapter and then builds the tabs. That order matters because CreateTabs reads
 * the pager's adapter. Each page selection clears and rebuilds the toolbar area through the
 * selected fragment and reports the page for tracking. Tracking happens only once per distinct
 * position. Permission results are forwarded to the permissions plugin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using AndroidX.ViewPager.Widget;
using Google.Android.Material.Tabs;
using MideNex.Core.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Views;
using MvvmCross.Platforms.Android.Views.ViewPager;
using Plugin.CurrentActivity;
using Plugin.Permissions;

namespace MideNex.Droid
{
    [Activity(Name = "midenex.droid.MenuActivity", LaunchMode = LaunchMode.SingleTask, ScreenOrientation = ScreenOrientation.Portrait)]
    [MvxActivityPresentation]
    public class MenuActivity : MvxActivity<MainViewModel>, ViewPager.IOnPageChangeListener
    {
        ViewPager _viewPager;
        LinearLayout _toolbarShadow;
        RelativeLayout _toolbarplaceholder;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Registers this activity with the current-activity plugin so plugins that need an
            // Activity can reach it.
            CrossCurrentActivity.Current.Activity = this;

            SetContentView(Resource.Layout.activity_menu);

            _toolbarShadow = FindViewById<LinearLayout>(Resource.Id.toolbarShadow);
            _toolbarplaceholder = FindViewById<RelativeLayout>(Resource.Id.toolbarPlaceholder);

            var toolbar = FindViewById<AndroidX.AppCompat.Widget.Toolbar>(Resource.Id.toolbar);
            if (toolbar != null)
            {
                // The title is blanked before the toolbar becomes the action bar, so no text title
                // appears over the tab content.
                Title = string.Empty;
                SetSupportActionBar(toolbar);
            }

            CreateTabAdapter();

            CreateTabs();
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        ExtendedCachingFragmentInfo CreateTab(
            string title,
            Type viewmodel,
            Type fragmentType,
            int? icon = null
        )
        {
            var result = new ExtendedCachingFragmentInfo(
                title,
                fragmentType,
                viewmodel,
                icon);
            return result;
        }

        void CreateTabAdapter()
        {
            _viewPager = FindViewById<ViewPager>(Resource.Id.viewpager);
            // If the layout has no viewpager, no adapter is created. CreateTabs and ClearToolbar
            // still expect _viewPager and its adapter to be set.
            if (_viewPager == null)
                return;

            // The list order fixes the tab index: 0 is friends, 1 play, 2 scorecard and 3 profile.
            // SetTab and ClearToolbar's position 0 branch depend on it.
            var pages = new List<MvxViewPagerFragmentInfo>()
            {
                CreateTab(FriendsHostViewModel.StaticTitle, typeof(FriendsHostViewModel), typeof(FriendsHostFragment), Resource.Drawable.friendsTab),
                CreateTab(MyGameViewModel.StaticTitle, typeof(MyGameViewModel), typeof(MyGameFragment), Resource.Drawable.playTab),
                CreateTab(ScoreCardStartViewModel.StaticTitle, typeof(ScoreCardStartViewModel), typeof(ScoreCardFragment), Resource.Drawable.scorecardicon),
                CreateTab(ProfileViewModel.StaticTitle, typeof(ProfileViewModel), typeof(ProfileFragment), Resource.Drawable.profileTab)
            };


            // A limit of 5 is larger than the three neighbours any of the four pages can have, so
            // every page stays alive once created.
            _viewPager.OffscreenPageLimit = 5;
            _viewPager.Adapter = new MvxCachingFragmentStatePagerAdapter(
                this,
                SupportFragmentManager,
                pages);
        }

        /// <summary>
        /// The switch to the page is not animated. A subIndex is forwarded to FriendsHostFragment's
        /// static setter regardless of which index is chosen.
        /// </summary>
        public void SetTab(int index, int? subIndex = null)
        {
            _viewPager.SetCurrentItem(index, false);
            if (subIndex != null)
                FriendsHostFragment.SetTabStatic(subIndex.Value);
        }

        void CreateTabs()
        {
            var tabLayout = FindViewById<TabLayout>(Resource.Id.tabs);
            // SetupWithViewPager creates one tab per adapter page, so TabCount equals the number
            // of pages.
            tabLayout.SetupWithViewPager(_viewPager);
            for (var i = 0; i < tabLayout.TabCount; i++)
            {
                tabLayout.GetTabAt(i).SetCustomView(Resource.Layout.tabview);
                var tab = tabLayout.GetTabAt(i);
                var adapter = _viewPager.Adapter as MvxCachingFragmentStatePagerAdapter;


                _viewPager.AddOnPageChangeListener(this);

                // If filling a tab's text or icon throws, the error is swallowed and the loop
                // moves on to the next tab.
                try
                {
                    tab.CustomView.FindViewById<TextView>(Resource.Id.tabtext).Text = adapter.FragmentsInfo.ElementAt(i).Title;
                    // The icon is only set when the page info carries a non-null IconResource;
                    // otherwise the tabview layout's default image stays.
                    if ((adapter.FragmentsInfo.ElementAt(i) as ExtendedCachingFragmentInfo).IconResource != null)
                    {
                        tab.CustomView.FindViewById<ImageView>(Resource.Id.tabimage).SetImageResource((adapter.FragmentsInfo.ElementAt(i) as ExtendedCachingFragmentInfo).IconResource.Value);
                    }

                }
                catch
                {
                }
            }

            // The first page is prepared here directly, because the toolbar otherwise only changes
            // in OnPageSelected.
            ClearToolbar(0);
        }

        /// <summary>
        /// The fragment for the position clears the shadow and placeholder views first. For page 0
        /// a CustomEditTextLayout view is then inflated without attaching, passed to the fragment
        /// to wire up, and added into the placeholder.
        /// </summary>
        public void ClearToolbar(int position)
        {
            var currentFragment = (_viewPager.Adapter as MvxCachingFragmentPagerAdapter).GetItem(position) as BaseFragment;
            currentFragment.ClearToolbar(_toolbarShadow, _toolbarplaceholder);
            if (position == 0)
            {
                var toolbarselectionview = LayoutInflater.Inflate(Resource.Layout.CustomEditTextLayout, _toolbarplaceholder, false);
                currentFragment.InitAdditionalToolbarView(toolbarselectionview);
                _toolbarplaceholder.AddView(toolbarselectionview);
            }
        }

        /// <summary>
        /// Starts at -1, which matches no valid position, so the first selected page is always
        /// tracked.
        /// </summary>
        int _lastTracked = -1;
        void TrackTab(int position)
        {
            // Selecting the same position again does not track it a second time.
            if (position != _lastTracked)
            {
                var currentFragment = (_viewPager.Adapter as MvxCachingFragmentPagerAdapter).GetItem(position) as BaseFragment;

                var friendsHost = currentFragment as FriendsHostFragment;
                if (friendsHost != null)
                {
                    // The friends host handles its own tracking. Every other page runs its view
                    // model's TrackViewCommand.
                    friendsHost.TrackTab();
                }
                else
                {
                    (currentFragment.ViewModel as BaseViewModel).TrackViewCommand.Execute();
                }

                _lastTracked = position;
            }
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // The result is also handed to the permissions plugin so its pending permission
            // requests can complete.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        public void OnPageSelected(int position)
        {
            // The toolbar is rebuilt before tracking runs. The first page set up in CreateTabs is
            // not tracked until it is selected.
            ClearToolbar(position);
            TrackTab(position);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A full garbage collection is forced each time a started activity returns a result.
            GC.Collect();
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }
    }
}
