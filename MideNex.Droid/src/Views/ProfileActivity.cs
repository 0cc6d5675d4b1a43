/*
 * Portrait profile settings screen whose bottom sheet is wired by hand rather than through the
 * shared callback class. Tapping the main layout expands the sheet, and both the overlay button
 * and the sheet's close button hide it. A nested callback shows the blackout overlay while the
 * sheet is dragged, settling or expanded. The nested callback has no reference to the activity, so
 * it reaches the overlay views through static fields that OnCreate fills; these hold the views of
 * the most recently created instance.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

using AndroidX.CoordinatorLayout.Widget;
using Google.Android.Material.BottomSheet;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MideNex.Core.ViewModels;
using MideNex.Droid.Views.Base;

using MideNex.ViewModels.GolfGo.Controls;
using Android.Content;
using AndroidX.RecyclerView.Widget;
using Com.Clans.Fab;
using MvvmCross.Platforms.Android.Binding.BindingContext;

using Android.Webkit;

using AndroidX.Core.Widget;
using AndroidX.Core.App;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using MvvmCross.Platforms.Android.Presenters;

using System;

using Javax.Net.Ssl;
using MideNex.Core.Services;

namespace MideNex.Droid.Views
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class ProfileActivity : BaseActivity<ProfileOverrideViewModel>
    {
        static LinearLayout _blackoutOverlay;
        static Button _blackoutOverlayButton;
        LinearLayout _bottomSheetViewgroup;
        BottomSheetBehavior _bottomSheetBehavior;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.view_profile_settings);

            var mainLayout = FindViewById<RelativeLayout>(Resource.Id.main_relativelayout);
            var coord = FindViewById<CoordinatorLayout>(Resource.Id.cl);

            SetupToolbar(true);
            SetupStatusBar();

            // The handler reads _bottomSheetBehavior only when tapped, after OnCreate has assigned
            // it further down; Invalidate asks the coordinator to redraw.
            mainLayout.Click += (sender, e) => {
                
                _bottomSheetBehavior.State = BottomSheetBehavior.StateExpanded;
                coord.Invalidate();
            };
            _blackoutOverlay = FindViewById<LinearLayout>(Resource.Id.holes_blackout_overlay);
            _blackoutOverlayButton = FindViewById<Button>(Resource.Id.holes_blackout_overlay_sheet_button);
            _blackoutOverlayButton.Click += SheetClose_Click;

            var sheetCloseButton = FindViewById<Button>(Resource.Id.options_sheet_close_button);
            sheetCloseButton.Click += SheetClose_Click;

            // Overlay and button start gone by hand because the hidden state below is set before
            // the callback is added, so the callback does not run for it.
            _blackoutOverlay.Visibility = ViewStates.Gone;
            _blackoutOverlayButton.Visibility = ViewStates.Gone;

            _bottomSheetViewgroup = FindViewById<LinearLayout>(Resource.Id.optionsSheetLayout);
            _bottomSheetBehavior = BottomSheetBehavior.From(_bottomSheetViewgroup);
            _bottomSheetBehavior.Hideable = true;
            _bottomSheetBehavior.State = BottomSheetBehavior.StateHidden;

            // This creates the nested private class, not the shared one in Views.Base, which has
            // no parameterless constructor; AddBottomSheetCallback keeps any callbacks already
            // registered.
            _bottomSheetBehavior.AddBottomSheetCallback(new BottomSheetCallBackClass());
        }



        /// <summary>
        /// Only the overlay button is hidden at once; the overlay itself goes when the callback
        /// sees the hidden state.
        /// </summary>
        void SheetClose_Click(object sender, EventArgs e)
        {
            _bottomSheetBehavior.State = BottomSheetBehavior.StateHidden;
            _blackoutOverlayButton.Visibility = ViewStates.Gone;
        }

        private class BottomSheetCallBackClass : BottomSheetBehavior.BottomSheetCallback
        {
            public override void OnSlide(View bottomSheet, float slideOffset)
            {
            }

            public override void OnStateChanged(View bottomSheet, int newState)
            {
                switch (newState)
                {
                    // Unlike the shared callback, a drag or a settle also shows the overlay, so it
                    // appears as soon as the sheet moves and stays until a settled state other
                    // than expanded.
                    case BottomSheetBehavior.StateDragging:
                    case BottomSheetBehavior.StateSettling:
                    case BottomSheetBehavior.StateExpanded:
                        _blackoutOverlay.Visibility = ViewStates.Visible;
                        _blackoutOverlayButton.Visibility = ViewStates.Visible;
                        break;
                    default:
                        _blackoutOverlay.Visibility = ViewStates.Gone;
                        _blackoutOverlayButton.Visibility = ViewStates.Gone;
                        break;
                }
            }
        }

    }

}
