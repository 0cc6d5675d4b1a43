/*
 * Notifications screen that opens with a circular reveal instead of the default window transition
 * on API levels above Lollipop. OnCreate suppresses the window animation, fades the toolbar in,
 * hides the content root and registers the activity as a global layout listener. The first layout
 * pass, when the root has real dimensions, starts the reveal and removes the listener. OnCreate
 * also gives the recycler a template selector per notification type and turns off its own nested
 * scrolling. The toolbar's home button runs the view model's close command.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.View;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [Activity(LaunchMode = LaunchMode.SingleTask, Theme = "@style/CYNELIXTheme.Transparent")]
    public class NotificationsActivity : BaseActivity<NotificationsViewModel>, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private ViewGroup _rootLayout;
        
        private CustomTextView _title;
        
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Strictly above Lollipop; on older versions the content appears without the reveal.
            if (Build.VERSION.SdkInt > BuildVersionCodes.Lollipop)
            {
                OverridePendingTransition(Resource.Animation._null, Resource.Animation._null);
            }
            
            SetContentView(Resource.Layout.activity_notifications);

            SetupToolbar(true);
            
            if (Build.VERSION.SdkInt > BuildVersionCodes.Lollipop)
            {
                AnimationHelpers.FadeAlphaIn(_toolbar, 200, 400);

                _rootLayout = FindViewById<ViewGroup>(Resource.Id.content);

                // Keeps the content hidden so the full layout is not shown before the reveal
                // begins.
                _rootLayout.Visibility = ViewStates.Invisible;
                var vTreeObserver = _rootLayout.ViewTreeObserver;

                if (vTreeObserver.IsAlive)
                {
                    vTreeObserver.AddOnGlobalLayoutListener(this);
                }
            }
            
            var recycler = FindViewById<CustomRecyclerView>(Resource.Id.viewNotificationList);

            recycler.ItemTemplateSelector = new NotificationTemplateSelector();
            
            ViewCompat.SetNestedScrollingEnabled(recycler, false);

            ScrollHelpers.SetSmoothNestedScrolling(this);
            
            SetupStatusBar();
        }
        
        private void CircularRevealActivity()
        {
            // The reveal starts at the top-right corner when FromViewModel is true, and at the top
            // centre otherwise.
            int cx = ViewModel.FromViewModel ? _rootLayout.Width : _rootLayout.Width / 2;
            int cy = 0;

            // The radius is the larger side plus half the smaller side, using integer division.
            // For 1080x1920 that gives 1920 + 540 = 2460, which reaches the farthest corner from
            // either centre.
            float finalRadius = Math.Max(_rootLayout.Width, _rootLayout.Height) + Math.Min(_rootLayout.Width, _rootLayout.Height) / 2;
            Android.Animation.Animator animator = ViewAnimationUtils.CreateCircularReveal(_rootLayout, cx, cy, 0,
                finalRadius);

            animator.SetDuration(500);
            _rootLayout.Visibility = ViewStates.Visible;
            animator.Start();
        }
        
        public void OnGlobalLayout()
        {
            CircularRevealActivity();
            
            // Removing the listener means the reveal runs once, not on every later layout pass.
            _rootLayout.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
        }
        
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == global::Android.Resource.Id.Home)
            {
                // Home runs the close command when it can execute, and the base handler still runs
                // afterwards.
                if (ViewModel.CloseCommand.CanExecute())
                {
                    ViewModel.CloseCommand.Execute();
                }
            }
            return base.OnOptionsItemSelected(item);
        }
    }
}
