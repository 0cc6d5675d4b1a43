/*
 * Sets up the "marking for" marker search screen by supplying the layout, the result list and the
 * title to BaseMarkerSearchActivity's SetContent, InitialiseBinding and HintText hooks. It binds
 * SearchText to the view model and takes the hint text from the view model.
 */
using Android.App;
using Android.OS;
using AndroidX.Core.View;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MideNex.Droid
{
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class SelectMarkingForActivity : BaseMarkerSearchActivity<SelectMarkingForViewModel>
    {
        protected override void SetContent()
        {
            SetContentView(Resource.Layout.SelectMarkingForActivity);
            CustomRecyclerView resultsList = FindViewById<CustomRecyclerView>(Resource.Id.searchResultsMarkers);
            // _title is a base-class field, so it must be assigned here for the base search logic
            // to use it.
            _title = FindViewById<CustomTextView>(Resource.Id.toolbarTitle);

            // Nested scrolling is disabled for the results list.
            ViewCompat.SetNestedScrollingEnabled(resultsList, false);
        }

        protected override void InitialiseBinding()
        {
            var set = this.CreateBindingSet<SelectMarkingForActivity, SelectMarkingForViewModel>();
            set.Bind(this).For(v => v.SearchText).To(vm => vm.SearchText);
            set.Apply();
        }
        protected override string HintText() => ViewModel.HintText;
    }
}
