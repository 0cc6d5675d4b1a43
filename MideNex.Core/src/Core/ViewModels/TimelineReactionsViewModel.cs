/*
 * Shows one timeline post with its paged comments, and lets the member post a reaction or open the
 * poster's profile. Navigation supplies either the post itself or only its id, through one of the
 * two Prepare overloads. Initialize then fetches the post fresh by id and loads the first page of
 * comments. Comments are paged by the id of the last comment held, and the load, refresh and add
 * commands all end in DoLoadReactions. IsBusy and HasNextPage, set inside DoLoadReactions, gate
 * the load-more and refresh commands, while the Reaction setter keeps AddReactionCommand's enabled
 * state in step with the typed text.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Helpers;
using MvvmCross.ViewModels;


using MideNex.ViewModels.Friends;
using MideNex.Models;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MideNex.Core.Interfaces;
using MideNex.Shared;
using System.Collections.Generic;
using Object = System.Object;
using System.Drawing;
using MvvmCross;
using MideNex.Core.PresentableModels.Timeline;
using MideNex.Shared.Models;
using MideNex.Shared.Exceptions.Forbidden;

namespace MideNex.Core.ViewModels
{
	public class TimelineReactionsViewModel : TimelineBaseViewModel, IMvxViewModel<BasePresentableTimelineItem>, IMvxViewModel<int>
    {

        private MvxCustomObservableCollection<IMvxCellViewModel<TimelineComment>> _comments = new MvxCustomObservableCollection<IMvxCellViewModel<TimelineComment>>();
        /// <summary>
        /// Set only by Prepare(int). When it has a value, ReloadAllData fetches this id instead of
        /// TimelineItem.Id.
        /// </summary>
        private int? _referenceId;
        private BasePresentableTimelineItem _timelineItem;
        private bool _hasNextPage;
        private string _reaction = string.Empty;
        /// <summary>
        /// Set to true after the first successful post and never reset in this class, so
        /// ReactionSent stays true for the rest of the view model's life.
        /// </summary>
        private bool _reactionSent;
        [MvxInject] public IUserInteraction UserInteraction { get; set; }
        private bool _isSendingReactions;
        private bool _showLoadingMoreReactionsIndicator;

        public bool IsShowingTabBar { get; private set; }

        public TimelineReactionsViewModel()
        {
            TrackId = TrackView.VriendenTijdlijnReacties;

            LoadReactionsCommand = new MvxAsyncCommand(
                () => DoLoadReactions(),
                () => _canLoadReactions
                );

            RefreshReactionsCommand = new MvxCommand(
                () => ReloadData(),
                () => _canRefreshReactions
                );

            AddReactionCommand = new MvxAsyncCommand(
                () => DoAddReaction(Reaction),
                () => CanAddReaction
            );

            ProfileOpenCommand = new MvxAsyncCommand(
                () => DoOpenProfile(),
                () => _canOpenProfile
                );
        }

        /// <summary>
        /// Used when the caller already holds the presentable post, so it can be shown at once with
        /// the tab bar flag on. ReloadAllData still refetches the post by its Id.
        /// </summary>
        public void Prepare(BasePresentableTimelineItem timelineEvent)
        {
            base.Prepare();
            IsShowingTabBar = true;
            TimelineItem = timelineEvent;
        }

        /// <summary>
        /// Used when only an id is known. TimelineItem stays null until ReloadAllData has fetched
        /// the post, so the bound Text, PhotoUrl and Created getters must not be read before then.
        /// </summary>
        public void Prepare(int referenceId)
        {
            base.Prepare();
            IsShowingTabBar = false;
            _referenceId = referenceId;
        }

        public override async Task Initialize()
        {
            // A non-refresh load: Comments is empty here, so DoLoadReactions starts from lastId 0
            // and shows the full-page loading indicator. The MvxNotifyTask wrapper lets the view
            // bind to the task's state.
            LoadReactionsTask = MvxNotifyTask.Create(ReloadAllData(false));
            await RaisePropertyChanged(() => LoadReactionsTask).ConfigureAwait(false);
            await base.Initialize().ConfigureAwait(false);
        }

        private void ReloadData()
        {
            // The pull-to-refresh path: passing true makes DoLoadReactions request from lastId 0
            // and replace the current comments instead of appending to them.
            LoadReactionsTask = MvxNotifyTask.Create(ReloadAllData(true));
            RaisePropertyChanged(() => LoadReactionsTask);
        }



        private async Task ReloadAllData(bool refresh)
        {
            try
            {
                // DoLoadReactions below reads TimelineItem.Id, so after Prepare(int) it relies on
                // this fetch having set TimelineItem.
                var timelineId = _referenceId ?? TimelineItem.Id;

                var response = await TimelineService.GetTimelineItemAsync(SettingsService.MemberId, timelineId).ConfigureAwait(false);

                if (response?.Timelines != null && response.Timelines.Any())
                {
                    var timeline = response.Timelines.FirstOrDefault();
                    // The fetched post replaces whatever was passed in. Text, PhotoUrl and Created
                    // are computed from TimelineItem, so each is notified by name.
                    TimelineItem = PresentableTimelineHelper.GetTimelineItem(timeline, null);
                    await RaisePropertyChanged(() => Text).ConfigureAwait(false);
                    await RaisePropertyChanged(() => PhotoUrl).ConfigureAwait(false);
                    await RaisePropertyChanged(() => Created).ConfigureAwait(false);
                }
                
                await DoLoadReactions(refresh).ConfigureAwait(false);
            }
            catch (ForbiddenException e)
            {
                // A ForbiddenException from either the post request or the comment request gets
                // its own alert, and every other exception gets the generic alert below. Both
                // cases are logged under the same tag.
                LogManager.Error(e, new []{ nameof(TimelineReactionsViewModel), "GetTimelineItems" });
                UserInteraction.Alert("Deze post is verlopen, je kunt niet meer bij de reacties.");
            }
            catch(Exception e)
            {
                LogManager.Error(e, new []{ nameof(TimelineReactionsViewModel), "GetTimelineItems" });
                UserInteraction.Alert("Ophalen van reacties is niet gelukt. Probeer het later nog eens");
            }
            finally
            {
                // Clears the sending flag however the load ended.
                IsSendingReactions = false;
            }
        }

        public MvxNotifyTask LoadReactionsTask { get; private set; }
        public IMvxCommand LoadReactionsCommand { get; private set; }
        public IMvxCommand RefreshReactionsCommand { get; private set; }
        public IMvxCommand AddReactionCommand { get; private set; }
        public IMvxCommand ProfileOpenCommand { get; private set; }

        public BasePresentableTimelineItem TimelineItem
        {
            get { return _timelineItem; }
            set { SetProperty(ref _timelineItem, value); }
        }

        public MvxCustomObservableCollection<IMvxCellViewModel<TimelineComment>> Comments
        {
            get { return _comments; }
            set { _comments = value; }
        }

        public bool HasNextPage
        {
            get { return _hasNextPage; }
            set { SetProperty(ref _hasNextPage, value); }
        }

        /// <summary>
        /// Text, PhotoUrl and Created read through TimelineItem, so they throw while it is null.
        /// They also need an explicit RaisePropertyChanged whenever TimelineItem changes.
        /// </summary>
        public string Text => TimelineItem.Text;

        public string HintText => "Geef hier je reactie";

        public string SendText => "Verzenden";

        public string PhotoUrl => TimelineItem.PhotoUrl;

        public bool ReactionSent => _reactionSent;

        public bool IsSendingReactions
        {
            get { return _isSendingReactions; }
            set { SetProperty(ref _isSendingReactions, value); }
        }

        public DateTime Created => TimelineItem.Created;

        public string Reaction
        {
            get { return _reaction; }
            set
            {
                SetProperty(ref _reaction, value);
                _reaction = value;
                // Every set re-evaluates CanAddReaction, so the send button follows the typed
                // text.
                AddReactionCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => CanAddReaction);
                RaisePropertyChanged(() => ReactionTextColor);
            }
        }

        public bool ShowLoadingMoreReactionsIndicator
        {
            get
            {
                return _showLoadingMoreReactionsIndicator;

            }
            set { SetProperty(ref _showLoadingMoreReactionsIndicator, value); }
        }


        /// <summary>
        /// Black once real text is typed, otherwise the light blue used for the hint. Text equal to
        /// HintText counts as the hint.
        /// </summary>
        public Color ReactionTextColor =>
            !string.IsNullOrWhiteSpace(_reaction) && !_reaction.Equals(HintText)
                ? Colors.Black : Colors.PrimaryBlueLight;

        /// <summary>
        /// Loading more is allowed only when no load is running and the last page reported more.
        /// HasNextPage is false from the start until a response sets it.
        /// </summary>
        bool _canLoadReactions => !IsBusy && HasNextPage;
        bool _canRefreshReactions => !IsBusy;

        async Task DoLoadReactions(bool refresh = false)
        {
            // IsBusy stays true until the finally block, which keeps both load commands disabled
            // for the whole request.
            IsBusy = true;

            // The full-screen indicator is used for a first load or a refresh, and the smaller
            // load-more indicator when appending to an existing list.
            if (refresh || Comments == null || !Comments.Any())
            {
                ShowLoadingIndicator = true;
            }
            else
            {
                ShowLoadingMoreReactionsIndicator = true;
            }

            try
            {
                // Cleared before the request, so an empty response or a thrown exception leaves
                // paging stopped.
                HasNextPage = false;

                // Cursor paging: if the last comment's Id is 57 and refresh is false, the request
                // asks for the page after 57. A refresh or an empty list sends 0.
                var lastId = refresh ? 0 : Comments != null && Comments.Any() ? Comments.Last().CellModel.Id : 0;
                var response = await TimelineService.GetTimelineCommentsAsync(TimelineItem.Id, lastId).ConfigureAwait(false);

                if (response != null && response.Comments != null && response.Comments.Any())
                {
                    // The old list is cleared only once new comments have arrived, so a refresh
                    // that returns nothing keeps the comments already shown.
                    if (refresh)
                    {
                        Comments.Clear();
                    }

                    // Each comment gets a cell view model built by the IoC container and is told
                    // whether the signed-in member wrote it.
                    var comments = response.Comments.Select(comment =>
                        Mvx.IoCProvider.IoCConstruct<TimelineCommentCellViewModel>()
                            .Prepare(comment, comment.MemberId == SettingsService.MemberId));
                    Comments.AddRange(comments);
                    LogManager.Debug($"Number of comments: {Comments.Count}");
                    HasNextPage = response.HasNextPage;
                    LogManager.Debug($"Can load more: {HasNextPage}");
                }

                // Keeps IsBusy and the indicators set for five more seconds after the response is
                // handled, so both load commands stay disabled during that time.
                await Task.Delay(5000).ConfigureAwait(false);
            }
            finally
            {
                // Hide laden...
                ShowLoadingIndicator = ShowLoadingMoreReactionsIndicator = false;
                IsBusy = false;


                // CanExecute of both commands depends on IsBusy and HasNextPage, so the commands
                // are re-queried once those flags are final.
                LoadReactionsCommand.RaiseCanExecuteChanged();
                RefreshReactionsCommand.RaiseCanExecuteChanged();
            }

            // Runs only if the request did not throw. An exception leaves this method and reaches
            // the caller's catch.
            await RaisePropertyChanged(() => PhotoUrl).ConfigureAwait(false);
            await RaisePropertyChanged(() => Text).ConfigureAwait(false);
        }

        /// <summary>
        /// Needs at least two characters, some of them non-whitespace, and text other than the
        /// hint: "a" is rejected and "ok" is accepted.
        /// </summary>
        public bool CanAddReaction =>
            _reaction != null && !string.IsNullOrWhiteSpace(_reaction) && _reaction.Length > 1 && !_reaction.Equals(HintText);

        /// <summary>
        /// Posts the text with line breaks flattened, clears the input, then reloads the comments
        /// from the first page so the new reaction appears. Any failure, including one during the
        /// reload, is logged and shown as an alert.
        /// </summary>
        async Task DoAddReaction(string reaction)
        {
            try
            {
                IsSendingReactions = true;
                await TimelineService.PostTimelineMessage(TimelineItem.Id, SettingsService.MemberId, ConvertReaction(reaction)).ConfigureAwait(false);
                Reaction = string.Empty;
                _reactionSent = true;
                await RaisePropertyChanged(() => ReactionSent).ConfigureAwait(false);
                await DoLoadReactions(true).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                LogManager.Error(e, new []{ nameof(TimelineReactionsViewModel), nameof(DoAddReaction) });
                IsSendingReactions = false;
                UserInteraction.Alert("Het is helaas niet gelukt een reactie te sturen");
            }
            finally
            {
                IsSendingReactions = false;
            }
        }

        public string ConvertReaction(string reaction)
        {
            // Only the platform's Environment.NewLine sequence is replaced. Where it is "\n",
            // "hi\nthere" becomes "hi there".
            return reaction.Replace(System.Environment.NewLine, " ");
        }

        /// <summary>
        /// Opening a profile needs a loaded post with a positive member id.
        /// </summary>
        bool _canOpenProfile => TimelineItem != null && TimelineItem.MemberId > 0;

        async Task DoOpenProfile()
        {
            // The signed-in member's own post opens the own-profile screen. Any other poster opens
            // the friend screen with that member's id.
            if (TimelineItem.MemberId == SettingsService.MemberId)
            {
                await NavigationService.Navigate<ProfileOverrideViewModel>().ConfigureAwait(false);
            }
            else
            {
                await NavigationService.Navigate<FriendViewModel, FriendParameter>(new FriendParameter { MemberId = TimelineItem.MemberId }).ConfigureAwait(false);
            }

        }
    }
}
