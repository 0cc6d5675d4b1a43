/*
 * Extends the MvvmCross recycler adapter so that replacing its item source can scroll an enclosing
 * NestedScrollView back to the top. Callers opt in through ScrollUpAtItemSourceUpdate, which
 * stores the flag and the scroll view that the ItemsSource setter checks after each assignment.
 */
using System.Collections;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.Widget;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace Way.Xam.Mvx.UIHelpers.Droid {
    [Register("way.xam.plugin.uihelpers.droid.MvxCustomRecyclerAdapter")]
    public class MvxCustomRecyclerAdapter : MvxRecyclerAdapter {
        private NestedScrollView _scrollView;
        private bool _scrollUp;

        public MvxCustomRecyclerAdapter(IMvxAndroidBindingContext bindingContext) : base(bindingContext) {
        }
        public void ScrollUpAtItemSourceUpdate(bool scrollUp, NestedScrollView scrollView) {
            _scrollView = scrollView;
            _scrollUp = scrollUp;
        }
        public override IEnumerable ItemsSource {
            get { return base.ItemsSource; }
            set {
                base.ItemsSource = value;
                ScrollUp();
            }
        }
        private void ScrollUp() {
            // Nothing scrolls until ScrollUpAtItemSourceUpdate has been called with true and a
            // non-null view.
            if(!_scrollUp || _scrollView == null) {
                return;
            }
            _scrollView.ScrollTo(0, 0);
        }
    }
}
