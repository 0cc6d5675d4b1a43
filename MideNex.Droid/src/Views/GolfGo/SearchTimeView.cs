/*
 * Portrait tee-time search screen where one shared bottom sheet serves three pickers: players,
 * holes and part of day. Binding watches each picker's ShowSelection and pushes it into a matching
 * view property. Each setter ignores the value and hands its picker to BottomSheetCallBackClass,
 * which fills the sheet's recycler view with that picker's options and toggles the sheet. OnCreate
 * assigns _coordinatorLayout and _pickerOverview before binding because the setters use both.
 */
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using MideNex.GolfGo.Domain.Entitites;
using MideNex.ViewModels.GolfGo;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Converters;
using MvvmCross.DroidX.RecyclerView;
using MideNex.GolfGo.Domain.Entitites.Enums;
using Google.Android.Material.BottomSheet;
using Android.Graphics.Drawables;
using AndroidX.CoordinatorLayout.Widget;
using AndroidX.Core.Widget;
using AndroidX.RecyclerView.Widget;
using Android.Runtime;
using MideNex.Droid.Views.Base;
using MideNex.Droid.TemplateSelectors;
using Way.Xam.Plugin.UIHelpers.Droid;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MideNex.Droid.Views.GolfGo
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class SearchTimeView : BaseActivity<SearchTimeViewModel>
    {
        BottomSheetBehavior _bottomSheetBehavior;
        MvxRecyclerView _pickerOverview;
        BottomSheetCallBackClass _sheet;
        CoordinatorLayout _coordinatorLayout;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.view_golfgo_searchtime);
            var _recyclerView = FindViewById<MvxRecyclerView>(Resource.Id.recyclerview);
            _recyclerView.ItemTemplateSelector = new GolfGoTeeTimeTemplateSelector();

            _coordinatorLayout= FindViewById<CoordinatorLayout>(Resource.Id.cl);
            _pickerOverview = FindViewById<MvxRecyclerView>(Resource.Id.pickerRecyclerView);

            // The main scroll view inside the content root is made horizontally scrollable.
            ScrollHelpers.MakeHorizontalScrollable(FindViewById(Android.Resource.Id.Content), Resource.Id.mainScrollView, this);

            SetupToolbar(true);
            SetupStatusBar();

            InitializeBinding();
            // The binding's first push into the Show* setters comes before _sheet exists and is
            // skipped, so the screen opens with the sheet hidden.
            SetupBottomSheet();
        }

        public void SetupBottomSheet()
        {
            var blackoutOverlay = FindViewById<LinearLayout>(Resource.Id.holes_blackout_overlay);

            var blackoutOverlayButton = FindViewById<Button>(Resource.Id.holes_blackout_overlay_sheet_button);

            var sheetCloseButton = FindViewById<Button>(Resource.Id.options_sheet_close_button);

            LinearLayout bottomSheetViewgroup = FindViewById<LinearLayout>(Resource.Id.optionsSheetLayout);

            // BottomSheetBehavior.From requires the sheet layout to be a child of a
            // CoordinatorLayout whose behavior is a BottomSheetBehavior.
            _bottomSheetBehavior = BottomSheetBehavior.From(bottomSheetViewgroup);

            _sheet = new BottomSheetCallBackClass(blackoutOverlay, blackoutOverlayButton, sheetCloseButton, _bottomSheetBehavior);

            // SetBottomSheetCallback replaces any earlier callback, so this object alone shows and
            // hides the overlay.
            _bottomSheetBehavior.SetBottomSheetCallback(_sheet);

        }

        void InitializeBinding()
        {
            var set = this.CreateBindingSet<SearchTimeView, SearchTimeViewModel>();
            set.Bind(this).For(v => v.ShowPlayers).To(vm => vm.PickupPlayers.ShowSelection);
            set.Bind(this).For(v => v.ShowHoles).To(vm => vm.PickupHoles.ShowSelection);
            set.Bind(this).For(v => v.ShowPartOfDay).To(vm => vm.PickupPartOfDay.ShowSelection);
            set.Apply();
        }

        /// <summary>
        /// The getter is constant and the setter never reads value, so any change of
        /// PickupPlayers.ShowSelection, either way, toggles the sheet: expanded becomes hidden, and
        /// hidden becomes expanded with the player options.
        /// </summary>
        public bool ShowPlayers
        {
            get
            {
                return true;
            }
            set
            {
                // The null-conditional skips the first push made during InitializeBinding, but
                // Invalidate still runs; _coordinatorLayout is already assigned by then.
                _sheet?.UpdateInteraction(_pickerOverview, ViewModel.PickupPlayers);
                _coordinatorLayout.Invalidate();
            }
        }

        /// <summary>
        /// Same toggle as ShowPlayers, using the part-of-day picker's options and select command.
        /// </summary>
        public bool ShowPartOfDay
        {
            get
            {
                return true;
            }
            set
            {
                _sheet?.UpdateInteraction(_pickerOverview, ViewModel.PickupPartOfDay);
                _coordinatorLayout.Invalidate();
            }
        }

        /// <summary>
        /// Same toggle as ShowPlayers, using the holes picker's options and select command.
        /// </summary>
        public bool ShowHoles
        {
            get
            {
                return true;
            }
            set
            {
                _sheet?.UpdateInteraction(_pickerOverview, ViewModel.PickupHoles);
                _coordinatorLayout.Invalidate();
            }
        }


    }
}
