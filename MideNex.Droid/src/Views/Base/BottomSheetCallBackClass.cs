/*
 * Drives a Material bottom sheet used as a picker. The constructor starts the sheet hidden and
 * wires two buttons to close it. UpdateInteraction points a recycler view at a picker view model's
 * options and select command, then toggles the sheet. Once the owner registers this object as the
 * behavior's callback, OnStateChanged shows a blackout overlay and its button only while the sheet
 * is expanded. Open or closed is not kept in a flag here; it is read back from the behavior's
 * State.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Google.Android.Material.BottomSheet;
using MideNex.ViewModels.GolfGo.Controls;
using MvvmCross.DroidX.RecyclerView;

namespace MideNex.Droid.Views.Base
{
    public class BottomSheetCallBackClass : BottomSheetBehavior.BottomSheetCallback
    {
        LinearLayout _blackoutOverlay;
        Button _blackoutOverlayButton;
        Button _sheetCloseButton;
        BottomSheetBehavior _bottomSheetBehavior;

        public BottomSheetCallBackClass(LinearLayout blackoutOverlay, Button blackoutOverlayButton, Button sheetCloseButton, BottomSheetBehavior bottomSheetBehavior)
        {
            _blackoutOverlay = blackoutOverlay;
            _blackoutOverlayButton = blackoutOverlayButton;
            _sheetCloseButton = sheetCloseButton;

            _bottomSheetBehavior = bottomSheetBehavior;
            // Hideable is set before the hidden state is requested, because a behavior that is not
            // hideable does not go to the hidden state.
            _bottomSheetBehavior.Hideable = true;
            _bottomSheetBehavior.State = BottomSheetBehavior.StateHidden;

            // The overlay button and the sheet's own close button share one handler, so tapping
            // outside the sheet and tapping the close button hide it the same way.
            _blackoutOverlayButton.Click += SheetClose_Click;
            sheetCloseButton.Click += SheetClose_Click;

            // The overlay starts gone by hand because the hidden state above is set before any
            // callback is registered, so OnStateChanged does not run for it.
            _blackoutOverlay.Visibility = ViewStates.Gone;
            _blackoutOverlayButton.Visibility = ViewStates.Gone;

        }

        /// <summary>
        /// Items and the click command are swapped in before the toggle, so an opening sheet shows
        /// the given picker's options; on a closing call the list is still replaced.
        /// </summary>
        public void UpdateInteraction(MvxRecyclerView recyclerView, IPickupViewModel viewModel)
        {
            recyclerView.ItemsSource = viewModel.OptionsValues;
            recyclerView.ItemClick = viewModel.SelectCommand;
            OpenOrClose();
        }

        public void OpenOrClose()
        {
            // Only the expanded state counts as open, so hidden, collapsed and settling all lead
            // to Open; for example, a sheet dragged down to collapsed expands again on the next
            // call.
            if (_bottomSheetBehavior.State == BottomSheetBehavior.StateExpanded)
            {
                Close();
                return;
            }
            Open();
        }

        private void Open()
        {
            _bottomSheetBehavior.State = BottomSheetBehavior.StateExpanded;
        }

        private void Close()
        {
            _bottomSheetBehavior.State = BottomSheetBehavior.StateHidden;
        }

        private void SheetClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        public override void OnSlide(View bottomSheet, float slideOffset)
        {
        }

        public override void OnStateChanged(View bottomSheet, int newState)
        {
            switch (newState)
            { 
                // Transitional states leave the overlay as it is, so it does not change during a
                // drag or a settle.
                case BottomSheetBehavior.StateDragging:
                case BottomSheetBehavior.StateSettling:
                    break;
                case BottomSheetBehavior.StateExpanded:
                    _blackoutOverlay.Visibility = ViewStates.Visible;
                    _blackoutOverlayButton.Visibility = ViewStates.Visible;
                    break;
                // Hidden, collapsed and any other settled state remove both the overlay and its
                // button.
                default:
                    _blackoutOverlay.Visibility = ViewStates.Gone;
                    _blackoutOverlayButton.Visibility = ViewStates.Gone;
                    break;
            }
        }
    }
}
