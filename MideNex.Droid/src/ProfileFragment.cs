/*
 * Shows the profile page as a cacheable page of the main view pager. It hides the app bar and
 * wires up a bottom sheet for editing the nickname, with overlay and background views handed to
 * its callback. Tapping the profile area expands that sheet. Profile changes from the view model
 * fade the profile sections in. The binding is applied after the layout fields are found, because
 * the binding's setter uses them.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.CoordinatorLayout.Widget;
using Google.Android.Material.AppBar;
using Google.Android.Material.BottomSheet;
using Java.Lang;
using MideNex.Core.ViewModels;
using MideNex.Droid.Views.Base;
using MideNex.Shared.Models;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using Object = Java.Lang.Object;

namespace MideNex.Droid
{
    /// <summary>
    /// The fragment is attached to the viewpager of MainViewModel's activity with an empty title
    /// and is marked cacheable.
    /// </summary>
    [MvxViewPagerFragmentPresentation("", Resource.Id.viewpager, typeof(MainViewModel), IsCacheableFragment = true)]
    public class ProfileFragment : BaseFragment<ProfileViewModel>
    {
        /// <summary>
        /// These overlay views are static, so they are shared across instances and set by whichever
        /// instance created its view most recently.
        /// </summary>
        private static LinearLayout _blackoutOverlay;
        private static Button _blackoutOverlayButton;

        private LinearLayout _bottomSheetViewgroup;
        private BottomSheetBehavior _bottomSheetBehavior;

        private LinearLayout _profileImageLayout;
        private LinearLayout _profileOptionsLayout;

        /// <summary>
        /// This is a write-only binding target: the getter always returns null, and only the setter
        /// has an effect.
        /// </summary>
        public Profile ProfileObject
        {
            get { return null; }
            set
            {
                // A null profile leaves the layouts untouched. A non-null profile resets both
                // sections to transparent and fades them to opaque over 200 ms, so each new
                // profile value replays the fade.
                if (value != null)
                {
                    _profileImageLayout.Alpha = 0;
                    _profileOptionsLayout.Alpha = 0;
                    _profileImageLayout.Animate().SetDuration(200).Alpha(1);
                    _profileOptionsLayout.Animate().SetDuration(200).Alpha(1);
                }
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);
            view.FindViewById<AppBarLayout>(Resource.Id.appBar).Visibility = ViewStates.Gone;

            var innerview = view.FindViewById<RelativeLayout>(Resource.Id.profileviewgroup);
            var coord = view.FindViewById<CoordinatorLayout>(Resource.Id.mainContent);

            // Tapping the profile group sets the bottom sheet to expanded and invalidates the
            // coordinator layout so it redraws.
            innerview.Click += (sender, e) =>
            {
                _bottomSheetBehavior.State = BottomSheetBehavior.StateExpanded;
                coord.Invalidate();
            };

            _blackoutOverlay = view.FindViewById<LinearLayout>(Resource.Id.overlay);
            _blackoutOverlayButton = view.FindViewById<Button>(Resource.Id.overlaybutton);
            _bottomSheetViewgroup = view.FindViewById<LinearLayout>(Resource.Id.bottomSheetProfileEditNickName);
            var backGroundExpose = view.FindViewById<Button>(Resource.Id.backgroundexpose);

            // The sheet behavior comes from the bottom sheet view's layout parameters inside the
            // coordinator. The callback receives the overlay, its button, the background button
            // and the behavior itself.
            _bottomSheetBehavior = BottomSheetBehavior.From(_bottomSheetViewgroup);
            _bottomSheetBehavior.SetBottomSheetCallback(new BottomSheetCallBackClass(_blackoutOverlay, _blackoutOverlayButton, backGroundExpose, _bottomSheetBehavior));


            // OR-ing in UnderlineText keeps the existing paint flags and adds the underline to the
            // logout text.
            view.FindViewById<CustomTextView>(Resource.Id.btnLogout).PaintFlags |= PaintFlags.UnderlineText;

            _profileImageLayout = view.FindViewById<LinearLayout>(Resource.Id.profileGroup);
            _profileOptionsLayout = view.FindViewById<LinearLayout>(Resource.Id.profileOptionsGroup);

            // This must run after _profileImageLayout and _profileOptionsLayout are assigned,
            // because applying the binding can call the ProfileObject setter, which uses both.
            InitializeBinding();

            return view;
        }

        private void InitializeBinding()
        {
            var bindingSet = this.CreateBindingSet<ProfileFragment, ProfileViewModel>();
            // The view model's Profile property is bound to ProfileObject, so each profile update
            // goes through the fade-in setter.
            bindingSet.Bind(this).For(v => v.ProfileObject).To(vm => vm.Profile);
            bindingSet.Apply();
        }

        /// <summary>
        /// Tells the base fragment to use the item_profile layout resource.
        /// </summary>
        protected override int FragmentId => Resource.Layout.item_profile;
    }
}
