using MideNex.Core.ViewModels;
using MvvmCross.Platforms.Android.Presenters.Attributes;

namespace MideNex.Droid
{
    /// <summary>
    /// The Golfen tab of the menu; its content comes from the layout and its bindings.
    /// </summary>
    [MvxViewPagerFragmentPresentation("", Resource.Id.viewpager, typeof(MainViewModel), IsCacheableFragment = true)]
    public class ScoreCardFragment : BaseFragment<ScoreCardStartViewModel>
    {
        protected override int FragmentId => Resource.Layout.scorecard_start_fragment;
    }
}
