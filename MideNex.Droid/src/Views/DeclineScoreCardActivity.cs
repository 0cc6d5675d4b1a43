/*
 * Portrait activity for declining a scorecard, dropped from the back stack once it is left; on
 * each resume it focuses the motivation field and opens the soft keyboard for it.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views.InputMethods;

using AndroidX.AppCompat.Widget;
using Google.Android.Material.BottomSheet;

using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using MideNex.ViewModels.GolfGo;
using MideNex.ViewModels.Account;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// NoHistory removes the activity from the stack when the user leaves it, and SingleInstance
    /// keeps it as the only activity in its own task.
    /// </summary>
    [Activity(NoHistory=true, LaunchMode = LaunchMode.SingleInstance, ScreenOrientation = ScreenOrientation.Portrait)]
    public class DeclineScoreCardActivity : BaseActivity<DeclineScoreCardViewModel>
    {
        private CustomEditTextView motivationTextView;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_decline_scorecard);
            SetupToolbar(true);
            SetupStatusBar();
            motivationTextView = FindViewById<CustomEditTextView>(Resource.Id.field_et_motivation);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The field comes from FindViewById in OnCreate and is null if the layout lacks that
            // id; in that case no focus or keyboard request is made.
            if(motivationTextView != null)
            {
                // Focus and keyboard are requested 300 ms after resume through a runnable posted
                // to the field, not straight away.
                motivationTextView.PostDelayed(() =>
                {
                    motivationTextView.RequestFocusFromTouch();
                    InputMethodManager lManager = (InputMethodManager)this.BaseContext.GetSystemService(Android.Content.Context.InputMethodService);
                    lManager.ShowSoftInput(motivationTextView, ShowFlags.Implicit);
                }, 300);
            }
            
        }

    }
}
