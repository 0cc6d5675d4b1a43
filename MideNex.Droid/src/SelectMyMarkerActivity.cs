/*
 * Sets up the "my marker" search screen through the same BaseMarkerSearchActivity hooks as the
 * "marking for" screen. It reuses the SelectMarkingForActivity layout and its result list ids,
 * then binds SearchText to SelectMyMarkerViewModel.
 */
using Android.App;
using Android.OS;
using AndroidX.Core.View;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SelectMyMarkerActivity : BaseMarkerSearchActivity<SelectMyMarkerViewModel>
    {
        protected override void SetContent()
        {
            // The layout is deliberately shared with the "marking for" screen, so any id change
            // there affects this screen too.
            SetContentView(Resource.Layout.SelectMarkingForActivity);
            CustomRecyclerView recyclerView = FindViewById<CustomRecyclerView>(Resource.Id.searchResultsMarkers);
            _title = FindViewById<CustomTextView>(Resource.Id.toolbarTitle);

            ViewCompat.SetNestedScrollingEnabled(recyclerView, false);
        }

        protected override void InitialiseBinding()
        {
            var set = this.CreateBindingSet<SelectMyMarkerActivity, SelectMyMarkerViewModel>();
            set.Bind(this).For(v => v.SearchText).To(vm => vm.SearchText);
            set.Apply();
        }
        protected override string HintText() => ViewModel.HintText;
    }
}
