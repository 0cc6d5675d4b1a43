/*
 * Activity that shows the content page layout with a back-enabled toolbar and the status bar set
 * up, sliding in from the bottom when opened.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using MideNex.Core.ViewModels;

namespace MideNex.Droid.Views
{
    [Activity]
    public class ContentPageView : BaseActivity<ContentPageViewModel>
    {
        private WebView _webview;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.view_content);
            SetupToolbar(true);
            SetupStatusBar();

            OverridePendingTransition(Resource.Animation.abc_slide_in_bottom, Android.Resource.Animation.FadeOut);
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Calling OverridePendingTransition in OnPause sets the fade-in and slide-out-right
            // animation for the transition away from this activity.
            OverridePendingTransition(Android.Resource.Animation.FadeIn, Android.Resource.Animation.SlideOutRight);
        }
    }
}
