/*
 * Portrait scorecard list. After the layout, toolbar and status bar are set up, nested scrolling
 * is turned off on the list and smooth nested scrolling is applied to the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using AndroidX.AppCompat.App;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using MvvmCross.Binding.BindingContext;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class MyScoreCardsActivity : BaseActivity<MyScoreCardsViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.my_scorecards_activity);
            SetupToolbar();
            SetupStatusBar();

            var list = FindViewById<CustomRecyclerView>(Resource.Id.list);
            // The list itself takes no part in nested scrolling.
            ViewCompat.SetNestedScrollingEnabled(list, false);

            ScrollHelpers.SetSmoothNestedScrolling(this);
        }

    }
}
