/*
 * Lists the user's courses and lets a left swipe on an item ask the view model to remove it. An
 * ItemTouchHelper using RemoveRecyclerListItemHelper is attached to the list. The callback's
 * RemoveCommand is bound to RemoveCourseWithWarningCommand. After each handled swipe the callback
 * runs ReattachHelper, which detaches the helper and attaches it again.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Commands;
using MideNex.Core.ViewModels;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class MyCoursesActivity : BaseActivity<MyCoursesViewModel>
    {
        private ItemTouchHelper _helper;
        private CustomRecyclerView _overview;
        private RemoveRecyclerListItemHelper _courseHelperCallback;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.mycourses);

            SetupToolbar(true);
            SetupStatusBar();

            _overview = FindViewById<CustomRecyclerView>(Resource.Id.mycourses_overview);
            ViewCompat.SetNestedScrollingEnabled(_overview, false);
            this.SetSmoothNestedScrolling();

            // The detach command is created first because the callback takes it in its
            // constructor.
            var detachCommand = new MvxCommand(ReattachHelper);

            _courseHelperCallback = new RemoveRecyclerListItemHelper(detachCommand);
            _helper = new ItemTouchHelper(_courseHelperCallback);
            _helper.AttachToRecyclerView(_overview);

            var set = this.CreateBindingSet<MyCoursesActivity, MyCoursesViewModel>();

            set.Bind(_courseHelperCallback)
               .For(cw => cw.RemoveCommand)
               .To(c => c.RemoveCourseWithWarningCommand);

            set.Apply();
        }

        private void ReattachHelper()
        {
            // Attaching to the same list it is already attached to does nothing, so the helper is
            // detached with null first to reset it.
            _helper.AttachToRecyclerView(null);
            _helper.AttachToRecyclerView(_overview);
        }
    }
}
