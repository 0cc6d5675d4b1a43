/*
 * Item-touch callback that lets list items be swiped left but not dragged. On a swipe it passes
 * the item's bound data context to RemoveCommand and then runs the detach command given at
 * construction. While swiping it moves the child view with id temp_swipe_foreground by the swipe
 * offset and raises its elevation, and ClearView puts that view back.
 */
using Android.Graphics;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Commands;
using MvvmCross.DroidX.RecyclerView;
using MideNex.Core.ViewModels;
using System;

namespace MideNex.Droid
{
    public class RemoveRecyclerListItemHelper : ItemTouchHelper.SimpleCallback
    {
        private IMvxCommand _detachCommand;

        /// <summary>
        /// Left is given as both drag and swipe direction; OnMove returning false refuses every
        /// drag.
        /// </summary>
        public RemoveRecyclerListItemHelper(IMvxCommand detachCommand) : base(ItemTouchHelper.Left, ItemTouchHelper.Left)
        {
            _detachCommand = detachCommand;
        }

        public IMvxCommand RemoveCommand { get; set; }

        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            return false;
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
            if (RemoveCommand != null && RemoveCommand.CanExecute())
            {
                if(viewHolder is MvxRecyclerViewHolder item)
                {
                    // The command receives the item's data context, not its position.
                    RemoveCommand.Execute(item.BindingContext.DataContext);
                    _detachCommand.Execute();
                }
            }
        }

        public override void ClearView(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder)
        {
            base.ClearView(recyclerView, viewHolder);

            var foregroundView = viewHolder.ItemView.FindViewById(Resource.Id.temp_swipe_foreground);
            if (foregroundView != null)
            {
                foregroundView.SetX(0);

                ViewCompat.SetElevation(foregroundView, 0);
            }
        }

        public override void OnChildDraw(Canvas cValue, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX,
                                         float dY, int actionState, bool isCurrentlyActive)
        {

            // Only an active swipe moves anything. Base OnChildDraw is not called, so the whole
            // item view is not translated, only its foreground child.
            if (actionState == ItemTouchHelper.ActionStateSwipe & isCurrentlyActive)
            {
                var foregroundView = viewHolder.ItemView.FindViewById(Resource.Id.temp_swipe_foreground);

                if (foregroundView != null)
                {
                    float translationX = dX;

                    foregroundView.SetX(translationX);
                    // Elevation grows with swipe distance: dX of -200 gives elevation 20.
                    ViewCompat.SetElevation(foregroundView, Convert.ToInt32( -translationX / 10));
                }
            }
        }
    }
}
