/*
 * Shows the user's notifications and lets each one be acted on. Each time the view appears, Resume
 * reloads the list from NotificationManager, tracks the view, marks every loaded notification as
 * read and refreshes the badge count. ConvertNotifications turns each raw notification into a
 * PresentableNotification that carries the commands and labels for its type. Those commands either
 * navigate to the referenced scorecard, award or timeline item, or call a service and then reload
 * the list. PresentableNotifications is replaced as a whole on every load rather than edited, so
 * its property change is raised by hand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Core.Interfaces;
using MideNex.Core.ViewModels;
using MideNex.Helpers;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Models.Notification;
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.IoC;
using MideNex.Shared.Enums;
using MideNex.Shared.Interfaces.Services;
using MideNex.Core.PresentationHints;

namespace MideNex
{
    public class NotificationsViewModel : BaseLoadingViewModel, IMvxViewModel<NotificationParameter>
    {
        /// <summary>
        /// Wraps the running Resume task so the view can bind to its state. A new one is created on
        /// every appearance.
        /// </summary>
        private MvxNotifyTask ResumeNotifier { get; set; }
        private bool _displayNoNotificationsImage;
        private MvxAsyncCommand<PresentableNotification> _validateScoreCardCommand;
        private MvxAsyncCommand<PresentableNotification> _watchRejectScoreCardCommand;
        private MvxAsyncCommand<PresentableNotification> _watchAwardCommand;
        private MvxAsyncCommand<PresentableNotification> _watchTimelineItemCommand;
        private MvxAsyncCommand<PresentableNotification> _markNotificationAsCompletedCommand;
        private MvxAsyncCommand<PresentableNotification> _acceptFriendRequestCommand;
        private MvxAsyncCommand<PresentableNotification> _declineFriendRequestCommand;
        private IMvxCommand _closeCommand;

        [MvxInject]
        public IFriendService FriendService { get; set; }
        [MvxInject]
        public IProgressIndicator ProgressIndicator { get; set; }

        public NotificationsViewModel() : base()
        {
            Title = "Berichten";

            // Closes only this view model, through the inherited navigation service.
            _closeCommand = new MvxAsyncCommand(async () => {
                await NavigationService.Close(this).ConfigureAwait(false);
            });

            // The default action for awards, timeline items and unknown types. Here Show sits
            // inside the try, and a failure is only logged, with no alert, unlike the friend
            // request commands.
            _markNotificationAsCompletedCommand = new MvxAsyncCommand<PresentableNotification>(async notification => {
                try {
                    ProgressIndicator.Show();
                    await NotificationManager.MarkNotificationAsCompleted(notification.Id);
                    await RemoveNotificationsAndUpdateBadgeCount(notification.Id);
                } 
                catch (Exception e) {
                    LogManager.Error(e, new string[] { "NotificationsViewModel", "_markNotificationAsCompletedCommand" });
                }
                finally {
                    ProgressIndicator.Dismiss();    
                }
            });

            // Accepts by the notification's own Id, not its ReferenceId. The list is reloaded only
            // when accepting succeeds, and the finally block hides the indicator on both paths.
            _acceptFriendRequestCommand = new MvxAsyncCommand<PresentableNotification>(async notification => {
                ProgressIndicator.Show();
                try {
                    await FriendService.AcceptFriendRequestAsync(notification.Id);
                    await RemoveNotificationsAndUpdateBadgeCount(notification.Id);
                } catch (Exception e) {
                    LogManager.Error(e, new string[] { "NotificationsViewModel", "_acceptFriendRequestCommand" });
                    MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert("Onbekende fout, probeer het later nog eens", async () => { }, "Er is een fout opgetreden", "OK");
                } finally {
                    ProgressIndicator.Dismiss();
                }
            });

            // Same flow as accepting, but declines the request. A failure leaves the notification
            // in the list.
            _declineFriendRequestCommand = new MvxAsyncCommand<PresentableNotification>(async notification => {
                ProgressIndicator.Show();
                try {
                    await FriendService.DeclineFriendRequestAsync(notification.Id);
                    await RemoveNotificationsAndUpdateBadgeCount(notification.Id);
                } catch (Exception e) {
                    LogManager.Error(e, new string[] { "NotificationsViewModel", "_declineFriendRequestCommand" });
                    MvxSingleton<IMvxIoCProvider>.Instance.Resolve<IUserInteraction>().Alert("Onbekende fout, probeer het later nog eens", async () => { }, "Er is een fout opgetreden", "OK");
                } finally {
                    ProgressIndicator.Dismiss();
                }
            });

            // The four navigation commands only open another screen. They neither mark the
            // notification completed nor reload the list.
            _validateScoreCardCommand = new MvxAsyncCommand<PresentableNotification>(NavigateToScoreCardValidate);
            _watchRejectScoreCardCommand = new MvxAsyncCommand<PresentableNotification>(NavigateToScoreCardReject);
            _watchAwardCommand = new MvxAsyncCommand<PresentableNotification>(NavigateToAwards);
            _watchTimelineItemCommand = new MvxAsyncCommand<PresentableNotification>(NavigateToTimelineItem);
        }

        private async Task NavigateToScoreCardValidate(PresentableNotification notification) {
            // ReferenceId is used as the scorecard id. ValidateScoreCardViewModel and
            // ScoreCardRejectedViewModel both receive it wrapped in a ScorecardParameter.
            await NavigationService.Navigate<ScorecardParameter>(typeof(ValidateScoreCardViewModel), new ScorecardParameter { ScorecardId = notification.ReferenceId }).ConfigureAwait(false);
        }

        private async Task NavigateToScoreCardReject(PresentableNotification notification) {
            await NavigationService.Navigate<ScorecardParameter>(typeof(ScoreCardRejectedViewModel), new ScorecardParameter { ScorecardId = notification.ReferenceId }).ConfigureAwait(false);
        }

        private async Task NavigateToAwards(PresentableNotification notification) {
            // The award and timeline screens take the bare ReferenceId as an int parameter.
            await NavigationService.Navigate<int>(typeof(AwardViewModel), notification.ReferenceId).ConfigureAwait(false);
        }

        private async Task NavigateToTimelineItem(PresentableNotification notification) {
            await NavigationService.Navigate<int>(typeof(TimelineReactionsViewModel), notification.ReferenceId).ConfigureAwait(false);
        }

        /// <summary>
        /// A null parameter leaves FromViewModel at its default of false.
        /// </summary>
        public void Prepare(NotificationParameter parameter)
        {
            if (parameter != null)
            {
                this.FromViewModel = parameter.NavigateFromVm;
            }
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // Runs Resume on every appearance, not only the first, so coming back to this screen
            // fetches the list again. Raising the change lets bindings pick up the new task.
            ResumeNotifier = MvxNotifyTask.Create(Resume);
            RaisePropertyChanged(() => ResumeNotifier);
        }

        public bool FromViewModel { get; set; }

        /// <summary>
        /// LoadNotifications catches its own errors, so tracking, marking as read and the badge
        /// update still run after a failed load.
        /// </summary>
        public async Task Resume()
        { 
            await LoadNotifications();
            await Tracker.TrackView(TrackView.Berichten, GetType());

            // Skips the read request when nothing is loaded. Otherwise every notification in the
            // current list, whatever its type, is reported as read in one request; for loaded Ids
            // 7, 9 and 12 the request carries 7, 9 and 12.
            if (PresentableNotifications != null
                && PresentableNotifications.Any())
            {
                var receivedNotifications = new ReceivedNotifications
                {
                    Ids = PresentableNotifications.Select(x => x.Id).ToList()
                };

                await NotificationManager.MarkNotificationsAsReadAsync(receivedNotifications).ConfigureAwait(false);
            }

            await NotificationManager.UpdateBadgeCountAsync(true);
        }

        /// <summary>
        /// The local removal takes the item out of the current collection at once, and the fetch
        /// that follows replaces the whole collection with the server's current list. A
        /// notificationId that is not in the list is ignored.
        /// </summary>
        private async Task RemoveNotificationsAndUpdateBadgeCount(int notificationId)
        {
            if (PresentableNotifications != null) {
                var notification = PresentableNotifications.FirstOrDefault(c => c.Id == notificationId);
                if (notification != null) {
                    PresentableNotifications.Remove(notification);
                }    
            }
            this.ConvertNotifications(await NotificationManager.RetrieveNotifications());
            
            await NotificationManager.UpdateBadgeCountAsync(true);
        }

        /// <summary>
        /// An auto-property without change notification. ConvertNotifications raises the change
        /// itself after each replacement.
        /// </summary>
        public ObservableCollection<PresentableNotification> PresentableNotifications { get; internal set; }
        
        /// <summary>
        /// Hides the content and shows the loading text while fetching. On failure ShowContent
        /// stays false and InformationText holds the error message. On success ConvertNotifications
        /// has already set InformationText to either the empty-state text or an empty string.
        /// </summary>
        public async Task LoadNotifications()
        {
            try
            {
                ShowContent = false;
                DisplayNoNotificationsImage = false;
                InformationText = "Bezig met het ophalen van berichten...";
                ShowLoadingIndicator = true;
                this.ConvertNotifications(await NotificationManager.RetrieveNotifications());
                ShowContent = true;
                ShowLoadingIndicator = false;
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, new[] { "NotificationsViewModel", "LoadNotifications" });

                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetNotifications);
                ShowLoadingIndicator = false;
            }
        }

        /// <summary>
        /// Null and empty lists are treated the same way: an empty collection, the no-notifications
        /// image and the empty-state message.
        /// </summary>
        private void ConvertNotifications(List<MideNex.Shared.Models.Notification.Notification> nots)
        {
            if (nots == null || !nots.Any())
            {
                PresentableNotifications = new ObservableCollection<PresentableNotification>();
                DisplayNoNotificationsImage = true;
                InformationText = "Je hebt geen berichten, alle tijd om de golfbaan op te gaan!";
            }
            else
            {
                this.PresentableNotifications = new ObservableCollection<PresentableNotification>(nots.Select(n =>
                    {
                        // The type decides the actions. Friend requests get accept and decline.
                        // Rejected and to-validate scorecards get a single navigation command with
                        // no label set here. Awards get mark-completed plus a show command, and
                        // any unmatched type gets only mark-completed.
                        switch (n.Type)
                        {
                            case NotificationType.FriendRequest:
                                return new PresentableNotification(n) { DefaultCommand = AcceptFriendRequestCommand, SecondaryCommand = DeclineFriendRequestCommand, DefaultCommandLabel = "Accepteren", SecondaryCommandLabel = "Afwijzen" };
                            case NotificationType.ScoreCardRejected:
                                return new PresentableNotification(n) { DefaultCommand = WatchRejectScoreCardCommand };
                            case NotificationType.ValidateScoreCard:
                                return new PresentableNotification(n) { DefaultCommand = ValidateScoreCardCommand };
                            case NotificationType.Award:
                                return new PresentableNotification(n) { DefaultCommand = MarkNotificationAsCompletedCommand, SecondaryCommand = WatchAwardCommand, DefaultCommandLabel = "Ok, gelezen", SecondaryCommandLabel = "Toon" };
                            case NotificationType.TimelineItem:
                                // A timeline item gets the show action only when ReferenceId is
                                // positive. ReferenceId 5 gives both buttons, while 0 or a
                                // negative value gives only the mark-completed button.
                                if (n.ReferenceId > 0)
                                    return new PresentableNotification(n) { DefaultCommand = MarkNotificationAsCompletedCommand, SecondaryCommand = WatchTimelineItemCommand, DefaultCommandLabel = "Ok, gelezen", SecondaryCommandLabel = "Toon" };
                                else
                                    return new PresentableNotification(n) { DefaultCommand = MarkNotificationAsCompletedCommand, DefaultCommandLabel = "Ok, gelezen" };
                            default:
                                return new PresentableNotification(n) { DefaultCommand = MarkNotificationAsCompletedCommand, DefaultCommandLabel = "Ok, gelezen" };
                        }
                    })
                );
                DisplayNoNotificationsImage = false;
                InformationText = string.Empty;
            }

            // Needed because the property's setter does not notify. It is raised on both branches.
            RaisePropertyChanged(() => PresentableNotifications);
        }
        public bool DisplayNoNotificationsImage
        {
            get => this._displayNoNotificationsImage;
            set
            {
                this._displayNoNotificationsImage = value;
                RaisePropertyChanged(() => this.DisplayNoNotificationsImage);
            }
        }
        public MvxAsyncCommand<PresentableNotification> ValidateScoreCardCommand
        {
            get { return _validateScoreCardCommand; }
        }

        public MvxAsyncCommand<PresentableNotification> WatchRejectScoreCardCommand
        {
            get { return _watchRejectScoreCardCommand; }
        }

        public MvxAsyncCommand<PresentableNotification> WatchAwardCommand
        {
            get { return _watchAwardCommand; }
        }

        public MvxAsyncCommand<PresentableNotification> WatchTimelineItemCommand
        {
            get { return _watchTimelineItemCommand; }
        }

        public MvxAsyncCommand<PresentableNotification> MarkNotificationAsCompletedCommand {
            get { return _markNotificationAsCompletedCommand; }
        }
        
        public MvxAsyncCommand<PresentableNotification> AcceptFriendRequestCommand {
            get { return _acceptFriendRequestCommand; }
        }
        
        public MvxAsyncCommand<PresentableNotification> DeclineFriendRequestCommand {
            get { return _declineFriendRequestCommand; }
        }

        public IMvxCommand CloseCommand
        {
            get { return this._closeCommand; }
        }
    }
}
