/*
 * Common base for the app's view models: it receives shared services by property injection and
 * builds the close, notification and tracking commands. On initialize it processes queued read
 * notifications. Each time the view appears it refreshes the notification badge and raises
 * NotificationCount. Closing goes through the virtual CloseViewModel, which subclasses replace to
 * close with a result.
 */
using System.Threading.Tasks;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using MideNex.Shared.Interfaces;
using MideNex.Shared;
using MideNex.Core.Services;
using MideNex.Shared.Helpers;
using MideNex.PresentationHints;
using MvvmCross.Navigation;
using MvvmCross.UI;
using MideNex.Core.Constants;
using MvvmCross.IoC;
using System;

namespace MideNex
{
    public abstract class BaseViewModel : MvxViewModel
    {
        #region Protected Fields

        /// <summary>
        /// Stays null unless a subclass sets it, and then DoTrackView reports nothing.
        /// </summary>
        protected TrackView? TrackId;
        protected IMvxAsyncCommand _closeCommand;
        #endregion

        #region Private Fields
        private IMvxCommand _openNotificationsCommand;
        private string _title;
        #endregion

        #region Constructors

        public BaseViewModel()
        {
           _openNotificationsCommand = new MvxAsyncCommand(NavigateToNotifications);
           // Bound to the virtual method, so a subclass override is what CloseCommand runs.
           _closeCommand = new MvxAsyncCommand(CloseViewModel);
           TrackViewCommand = new MvxAsyncCommand(DoTrackView);
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Awaited here, so the queue is handled before initialization counts as finished.
            await NotificationManager.HandleAllReadMessagesFromQueue().ConfigureAwait(false);
        }

        // a viewmodel is bound to another view (fixed, for example) a ViewAppeared should suffice
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Started without awaiting, since ViewAppeared is void; MvxNotifyTask holds the task
            // and its outcome.
            MvxNotifyTask.Create(UpdateBadgeCount());
        }

        #endregion

        #region Injections

        [MvxInject]
        public IAccountManager AccountManager { get; set; }

        [MvxInject]
        public MideNex.Shared.Interfaces.ILogger LogManager { get; set; }

        [MvxInject]
        public ISettingsService SettingsService { get; set; }

        [MvxInject]
        public IMvxNavigationService NavigationService { get; set; }

        [MvxInject]
        public INotificationManager NotificationManager { get; set; }

        [MvxInject]
        public ITracker Tracker { get; set; }

        [MvxInject]
        public IMvxNativeColor NativeColor { get; set; }

        [MvxInject]
        public IEnvironmentVariables EnvironmentVariables { get; set; }

        #endregion

        #region View Life-cycle

        protected virtual async Task CloseViewModel()
        {
            await NavigationService.Close(this);
        }

        private async Task NavigateToNotifications()
        {
            // Opens NotificationsViewModel with a parameter that marks the navigation as coming
            // from a view model.
            await NavigationService.Navigate<NotificationParameter>(typeof(NotificationsViewModel), new NotificationParameter() { NavigateFromVm = true });
        }

        #endregion

        #region Properties

        public IMvxAsyncCommand TrackViewCommand { get; set; }

        protected virtual async Task DoTrackView()
        {
            if(TrackId.HasValue)
            {
                System.Console.WriteLine($"@@@ {TrackId.Value}");
                await Tracker.TrackView(TrackId.Value, this.GetType());
            }
        }

        public IMvxCommand OpenNotificationsCommand
        {
            get { return _openNotificationsCommand; }
        }

        public IMvxAsyncCommand CloseCommand
        {
            get { return _closeCommand; }
        }

        public string Title
        {
            get { return _title; }
            set { SetProperty(ref _title, value); }
        }

        // some VMs (login for example) should not trigger a check.
        public virtual bool ShouldCheckForBadgeCount 
        { 
            get 
            {
                // An override returning false makes UpdateBadgeCount return before any service
                // call.
                return true; 
            }
        }


        public string NotificationCount
        {
            // Reads the manager's count on every get; the view updates only when NotificationCount
            // is raised, as UpdateBadgeCount does.
            get { return NotificationManager.NotificationCount.ToString(); }
        }

        protected async Task UpdateBadgeCount(bool forceUpdate = false)
        {
            if (!ShouldCheckForBadgeCount)
            {
                return;
            }
            
            // forceUpdate is passed through unchanged; ViewAppeared uses the default false.
            await NotificationManager.UpdateBadgeCountAsync(forceUpdate).ConfigureAwait(false);
            await RaisePropertyChanged(() => NotificationCount);
        }
        #endregion
    }
}
