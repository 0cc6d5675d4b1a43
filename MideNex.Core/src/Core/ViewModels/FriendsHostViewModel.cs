/*
 * Hosts three child view models for sharing, the timeline and the friends list. The constructor
 * builds each child once through the IoC container and stores it in a dictionary keyed by its
 * type. The three commands navigate to those same instances, so a child keeps its state between
 * visits. Each time the view appears, the host re-notifies ResumeNotifier and starts a badge-count
 * refresh without awaiting it.
 */
using MideNex.Interfaces;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace MideNex.Core.ViewModels
{
    public class FriendsHostViewModel : BaseViewModel
    {
        public static string StaticTitle { get; private set; } = "Vrienden";

        private ShareFriendViewModel ShareViewModel { get; set; }
        private TimelineViewModel TimeViewModel { get; set; }

        private MideNex.ViewModels.Friends.FriendsViewModel FriendsViewModel { get; set; }

        public MvxNotifyTask ResumeNotifier { get; set; }


        /// <summary>
        /// Keyed by concrete type, and Add throws on a duplicate key, so each child type appears at
        /// most once. The values are the exact instances the navigation commands use.
        /// </summary>
        public Dictionary<Type, IMvxViewModel> ViewModels { get; set; } = new Dictionary<Type, IMvxViewModel>();

        public FriendsHostViewModel()
        {
            Title = StaticTitle;
            AddFriendCommand = new MvxAsyncCommand(NavigateToShareFriend);
            ShowTimelineCommand = new MvxAsyncCommand(NavigateToTimeline);
            ShowFriendsCommand = new MvxAsyncCommand(NavigateToFriends);
            // IoCConstruct builds a new instance and injects its dependencies. All three children
            // are created before the host is first shown.
            ShareViewModel = MvxSingleton<IMvxIoCProvider>.Instance.IoCConstruct<ShareFriendViewModel>();
            TimeViewModel = MvxSingleton<IMvxIoCProvider>.Instance.IoCConstruct<TimelineViewModel>();
            FriendsViewModel = MvxSingleton<IMvxIoCProvider>.Instance.IoCConstruct<MideNex.ViewModels.Friends.FriendsViewModel>();

            ViewModels.Add(typeof(ShareFriendViewModel), ShareViewModel);
            ViewModels.Add(typeof(TimelineViewModel), TimeViewModel);
            ViewModels.Add(typeof(MideNex.ViewModels.Friends.FriendsViewModel), FriendsViewModel);
        }

        private async Task NavigateToShareFriend()
        {
            // Navigating with an instance rather than a type shows the prebuilt child instead of
            // resolving a new one.
            await NavigationService.Navigate(ShareViewModel).ConfigureAwait(false);
        }

        private async Task NavigateToTimeline()
        {
            await NavigationService.Navigate(TimeViewModel).ConfigureAwait(false);
        }

        private async Task NavigateToFriends()
        {
            await NavigationService.Navigate(FriendsViewModel).ConfigureAwait(false);
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Notifies bindings of ResumeNotifier on every appearance, whatever value it currently
            // holds.
            RaisePropertyChanged(() => ResumeNotifier);

            // The returned notifier is discarded, so ViewAppearing returns at once and nothing
            // here observes when the update finishes or fails.
            MvxNotifyTask.Create(UpdateNotificationBadge);

        }

        private async Task UpdateNotificationBadge()
        {
            await UpdateBadgeCount(true).ConfigureAwait(false);
        }

        public string TimeLineHeaderLabel => "Tijdlijn";
        public string FriendsHeaderLabel => "Vrienden";
        public IMvxCommand AddFriendCommand { get; internal set; }
        public IMvxCommand ShowTimelineCommand { get; internal set; }
        public IMvxCommand ShowFriendsCommand { get; internal set; }
    }
}
