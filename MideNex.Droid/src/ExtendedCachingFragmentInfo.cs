/*
 * Describes one view-pager page with its title, fragment type and view model request, plus an
 * optional drawable id for the tab icon.
 */
using System;
using MvvmCross.Platforms.Android.Views.ViewPager;
using MvvmCross.ViewModels;

namespace MideNex.Droid
{
    public class ExtendedCachingFragmentInfo : MvxViewPagerFragmentInfo
    {
        public ExtendedCachingFragmentInfo(
            string title,
            Type fragmentType,
            Type viewmodelType,
            int? iconResource
        ) : base(title, title, fragmentType, new MvxViewModelRequest(viewmodelType))
        {
            IconResource = iconResource;
        }

        public int? IconResource { get; set; }
    }
}
