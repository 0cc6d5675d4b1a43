using Android.App;
using Android.Content.PM;
using Android.OS;
using AndroidX.Core.View;
using Way.Xam.Plugin.UIHelpers.Droid;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// The award shelves; each shelf picks its row layout through AwardTemplateSelector.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class AwardsActivity : BaseActivity<AwardsViewModel>
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.view_awards);
            SetupToolbar(true);
            SetupStatusBar();

            var recycler = FindViewById<CustomRecyclerView>(Resource.Id.list);
            recycler.ItemTemplateSelector = new AwardTemplateSelector();

            // Nested scrolling is off so the list scrolls with the page.
            ViewCompat.SetNestedScrollingEnabled(recycler, false);
            ScrollHelpers.SetSmoothNestedScrolling(this);
        }
    }
}
