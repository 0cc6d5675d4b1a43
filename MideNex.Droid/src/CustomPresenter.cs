/*
 * Adjusts MvvmCross Android navigation. Presentation values on a request can bring an existing
 * activity back to the top or finish the current task's activities. Presentation hints can clear
 * the stack, pop back to a view model, or select a tab on the menu screen. A pop builds its own
 * request, so it relies on CreateIntentForRequest to turn the CLOSE value into intent flags.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using AndroidX.Core.App;
using MideNex.Core.PresentationHints;
using MideNex.Core.ViewModels;
using MideNex.Droid;
using MvvmCross.Exceptions;
using MvvmCross.Platforms.Android.Presenters;
using MvvmCross.Presenters.Attributes;
using MvvmCross.Presenters.Hints;
using MvvmCross.ViewModels;

namespace MideNex.Droid
{
    public class CustomPresenter : MvxAndroidViewPresenter
    {
        public CustomPresenter(IEnumerable<Assembly> assemblies) : base(assemblies)
        {
        }

        protected override Intent CreateIntentForRequest(MvxViewModelRequest request)
        {
            var intent = base.CreateIntentForRequest(request);
            if (request.PresentationValues != null)
            {
                // CLOSE takes precedence when both keys are present. Only the presence of a key
                // matters, not its value.
                if (request.PresentationValues.ContainsKey(ClosePresentationHint.CLOSE))
                {
                    intent.AddFlags(ActivityFlags.ClearTop);
                    intent.AddFlags(ActivityFlags.NewTask);
                }
                else if (request.PresentationValues.ContainsKey(ClosePresentationHint.CLEAR))
                {
                    // CLEAR finishes the current activity and the ones below it in its affinity
                    // while the intent is still being built, before the caller starts it.
                    ClearStack();
                }
            }

            return intent;
        }

        private void ClearStack()
        {
            if (CurrentActivity != null)
            {
                ActivityCompat.FinishAffinity(CurrentActivity);
            }
        }

        public override Task<bool> ChangePresentation(MvxPresentationHint hint)
        {
            // The base task is kept without awaiting and returned at the end, so the work below
            // runs as soon as the base call hands back control.
            var returnValue = base.ChangePresentation(hint);
            if (hint is SetRootViewPresentationHint)
            {
                ClearStack();
            }
            else if (hint is PopToViewModelPresentationHint pHINT && pHINT.ViewModelType != null)
            {
                var request = new MvxViewModelRequest(pHINT.ViewModelType)
                {
                    PresentationValues = new Dictionary<string, string>()
                };
                // An empty value is enough because only the key is checked. The resulting ClearTop
                // flag returns to an existing instance of that view model's activity instead of
                // stacking a new one.
                request.PresentationValues.Add(ClosePresentationHint.CLOSE, string.Empty);
                var intent = CreateIntentForRequest(request);
                ShowIntent(intent, null);
            }

            // Tab selection needs the menu activity to be current and a page hint that names a
            // view model. Each matching type calls SetTab with its own index. The friends and
            // timeline types also pass a second argument.
            if(CurrentActivity is MenuActivity menu)
            {
                if(!(hint is MvxPagePresentationHint pageHint)) return returnValue;
                if(pageHint.ViewModel == null) return returnValue;

                if (pageHint.ViewModel == typeof(ProfileViewModel))
                {
                    menu.SetTab(3);
                }

                if (pageHint.ViewModel == typeof(MyGameViewModel))
                {
                    menu.SetTab(1);
                }

                if (pageHint.ViewModel == typeof(ScoreCardStartViewModel))
                {
                    menu.SetTab(2);
                }

                if (pageHint.ViewModel == typeof(FriendsHostViewModel))
                {
                    menu.SetTab(0);
                }

                if (pageHint.ViewModel == typeof(MideNex.ViewModels.Friends.FriendsViewModel))
                {
                    menu.SetTab(0, 1);
                }

                if (pageHint.ViewModel == typeof(TimelineViewModel))
                {
                    menu.SetTab(0, 0);
                }
            }

            return returnValue;
        }
    }
}
