using System.Globalization;
using Android.OS;
using Android.Text;
using Android.Views;
using AndroidX.Fragment.App;
using MideNex.Droid.Converters;
using MideNex.Models;

namespace MideNex.Droid.Views
{
    /// <summary>
    /// One onboarding page: its title, with the starred words in the page's colour.
    /// </summary>
    public class OnBoardingPageFragment : Fragment
    {
        private readonly OnBoardingPage _page;

        public OnBoardingPageFragment(OnBoardingPage page)
        {
            _page = page;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.onboarding_page, container, false);
            // The converter takes the page colour as its parameter. Its result is cast to
            // SpannableString, so it must return one for this target type.
            view.FindViewById<CustomTextView>(Resource.Id.titleTextView).TextFormatted =
                (SpannableString)new AttributedOnBoardingTextConverter().Convert(_page.Title, typeof(SpannableString), _page.PageColor, CultureInfo.CurrentCulture);
            return view;
        }
    }
}
