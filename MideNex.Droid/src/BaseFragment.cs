using Android.OS;
using Android.Views;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;

namespace MideNex.Droid
{
    /// <summary>
    /// Base of the menu's tab pages: inflates FragmentId with its bindings, and sets up the
    /// menu's shared toolbar when the tab is shown.
    /// </summary>
    public abstract class BaseFragment : MvxFragment
    {
        protected abstract int FragmentId { get; }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            return this.BindingInflate(FragmentId, null);
        }

        /// <summary>
        /// By default a tab shows the toolbar's shadow and no extra toolbar view.
        /// </summary>
        public virtual void ClearToolbar(View shadowLayout, ViewGroup toolbarPlaceholder)
        {
            shadowLayout.Visibility = ViewStates.Visible;
            toolbarPlaceholder.RemoveAllViews();
        }

        public virtual void InitAdditionalToolbarView(View view)
        {
        }
    }

    public abstract class BaseFragment<TViewModel> : BaseFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }
}
