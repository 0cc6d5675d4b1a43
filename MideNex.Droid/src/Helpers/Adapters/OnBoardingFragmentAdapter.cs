/*
 * Pages through a caller-supplied list of onboarding fragments, resuming only the current page and
 * marking each fragment retained whenever the pager asks for it.
 */
using AndroidX.Fragment.App;
using System.Collections.Generic;

namespace MideNex.Droid.Helpers.Adapters
{
    public class OnBoardingFragmentAdapter : FragmentPagerAdapter
    {
        private List<Fragment> _fragments = new List<Fragment>();

        public OnBoardingFragmentAdapter(FragmentManager fm, List<Fragment> fragments) : base(fm, FragmentPagerAdapter.BehaviorResumeOnlyCurrentFragment)
        {
            // The list is stored by reference, so the caller's later changes to it change the
            // pages and Count.
            _fragments = fragments;
        }

        public override Fragment GetItem(int position)
        {
            _fragments[position].RetainInstance = true;
            return _fragments[position];
        }

        public override int Count
        {
            get { return _fragments.Count; }
        }
    }
}
