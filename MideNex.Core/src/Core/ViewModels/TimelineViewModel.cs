/*
 * Shows the signed-in member's timeline as a list of presentable items loaded ten at a time. An
 * offset advances by the page size after each non-empty page. ReloadAllData fetches the first
 * page, or returns at once when items are present and no refresh is asked. DoLoadMoreItems appends
 * later pages, and _hasMoreItems together with the state of LoadTimelineTask decides when more may
 * be loaded. Tapping an item stores it in NavigatingItem before its reactions open, so ResumeAsync
 * can refresh only that item on return instead of reloading the list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MideNex.Helpers;
using MideNex.Shared;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.ViewModels;
using MideNex.Models;
using MideNex.ViewModels.Friends;
using System;
using Object = System.Object;
using MideNex.Core.Services;
using MvvmCross;
using MideNex.Shared.Enums;
using MideNex.Core.PresentableModels.Timeline;

namespace MideNex.Core.ViewModels
{
    public class TimelineViewModel : TimelineBaseViewModel, IFriendsHostChildViewModel
    {
        [MvxInject]
        public IScoreCardManager ScoreCardManager { get; set; }
        /// <summary>
        /// Items are appended in the order the service returns them.
        /// </summary>
        public MvxObservableCollection<BasePresentableTimelineItem> TimelineEvents { get; set; } = new MvxObservableCollection<BasePresentableTimelineItem>();

        /// <summary>
        /// Holds the item whose reactions were opened. ResumeAsync uses it to choose a single-item
        /// refresh over a full reload.
        /// </summary>
        private BasePresentableTimelineItem _navigatingItem;

        public TimelineViewModel()
        {
            Title = StaticTitle;
            TrackId = TrackView.VriendenTijdlijn;
            NoMessagesText = "Je hebt nog geen berichten op je tijdlijn. Alle tijd om de baan op te gaan!";
            ReloadCommand = new MvxCommand(ReloadData);
            ItemReactionsCommand = new MvxCommand<BasePresentableTimelineItem>(GoToItemReactions);
            LoadMoreItemsCommand = new MvxAsyncCommand(
                DoLoadMoreItems,
                () => _canLoadMoreItems
            );
            // ReloadAllData later overwrites Test with the item count after each item it adds.
            Test = "Gebind";
        }

        /// <summary>
        /// Static, so the title can be read without an instance. The constructor copies it into
        /// Title.
        /// </summary>
        public static string StaticTitle { get; private set; } = "Tijdlijn";

        public void Resume()
        {
            // Starts ResumeAsync without awaiting it, and the returned task is not kept.
            MvxNotifyTask.Create(ResumeAsync);
        }

        public async Task ResumeAsync()
        {
            if (NavigatingItem != null)
            {
                LoadTimelineTask = MvxNotifyTask.Create(ReloadSingleItemData(NavigatingItem.Id));
                await RaisePropertyChanged(() => LoadTimelineTask);
            }
            else
            {
                 // Clearing first matters, because ReloadAllData(false) returns at once when items
                 // are already present.
                 TimelineEvents.Clear();
                 LoadTimelineTask = MvxNotifyTask.Create(ReloadAllData());
                 await RaisePropertyChanged(() => LoadTimelineTask);
            }
        }


        /// <summary>
        /// Replaces one item in place with a fresh copy from the service. NavigatingItem is cleared
        /// on every path that runs to completion.
        /// </summary>
        private async Task ReloadSingleItemData(int id)
        {
            var response = await TimelineService.GetTimelineItemAsync(SettingsService.MemberId, id);
            if (response?.Timelines != null && response.Timelines.Any())
            {
                var presentableitem = PresentableTimelineHelper.GetTimelineItem(response.Timelines.FirstOrDefault(),
                c =>
                {
                    GoToItemReactions(c);
                });

                if (presentableitem == null)
                {
                    NavigatingItem = null;
                    return;
                }

                // Inserting at the old item's index pushes the old item one place down before it
                // is removed. An item at index 3 is replaced by the new one at index 3, and the
                // list keeps its order.
                TimelineEvents.Insert(TimelineEvents.IndexOf(NavigatingItem), presentableitem);
                TimelineEvents.Remove(NavigatingItem);
                NavigatingItem = null;
                await RaisePropertyChanged(() => TimelineEvents).ConfigureAwait(false);

            }

            NavigatingItem = null;
        }

        public MvxNotifyTask LoadTimelineTask { get; private set; }
        public MvxNotifyTask LoadMoreItemsTask { get; private set; }
        public MvxCommand<BasePresentableTimelineItem> ItemReactionsCommand { get; private set; }
        public MvxCommand ReloadCommand { get; private set; }
        public MvxAsyncCommand LoadMoreItemsCommand { get; private set; }

        public BasePresentableTimelineItem NavigatingItem
        {
            get { return _navigatingItem; }
            set { SetProperty(ref _navigatingItem, value); }
        }

        private void ReloadData()
        {
            // An explicit refresh skips the early return and restarts paging from offset 0.
            LoadTimelineTask = MvxNotifyTask.Create(ReloadAllData(true));
            RaisePropertyChanged(() => LoadTimelineTask);
        }

        async Task ReloadAllData(bool refresh = false)
        {
            // Without a refresh, a list that already has items is kept as is.
            if (!refresh && TimelineEvents.Count > 0)
            {
                return;
            }

            try
            {
                // Bound properties and the collection are changed through InvokeOnMainThread, both
                // here and after the fetch, because the await below uses ConfigureAwait(false) and
                // may resume off the main thread.
                InvokeOnMainThread(() =>
                {
                    DisplayNoMessages = false;
                    _offset = 0;

                    if (refresh)
                    {
                        TimelineEvents.Clear();
                    }

                    if (refresh || TimelineEvents == null || !TimelineEvents.Any())
                    {
                        InformationText = "De gegevens worden opgehaald...";
                    }
                });

                var timeline = await TimelineService.GetTimelineAsync(SettingsService.MemberId, _offset, _limit).ConfigureAwait(false);

                InvokeOnMainThread(() =>
                {
                    if (timeline != null && timeline.Timelines != null && timeline.Timelines.Any())
                    {
                        // The offset advances by the page size only for a non-empty page. After
                        // the first page it is 10, so DoLoadMoreItems next asks for offset 10.
                        _offset += _limit;
                        InformationText = string.Empty;
                        _hasMoreItems = timeline.HasNextPage;

                        foreach (var t in timeline.Timelines)
                        {

                            LogManager.Debug(t.TimelineType.ToString());
                            // A null result is skipped. The callback passed in opens the reactions
                            // for the item it is given.
                            var presentableitem = PresentableTimelineHelper.GetTimelineItem(t,
                                c =>
                                {
                                    GoToItemReactions(c);
                                });

                            if (presentableitem != null)
                            {
                                TimelineEvents.Add(presentableitem);
                                Test = TimelineEvents.Count.ToString();
                            }
                        }
                    }
                    else
                    {
                        // An empty timeline is no error: it shows the no-messages text.
                        DisplayNoMessages = timeline?.Timelines != null;
                        InformationText = DisplayNoMessages ? string.Empty : ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetTimeline);
                    }
                });
            }
            catch (Exception e)
            {
                // The refresh flag is added to the log tag so refresh failures can be told apart
                // from first loads.
                LogManager.Error(e, new[] { nameof(TimelineViewModel), nameof(ReloadAllData) + ", refresh: " + refresh });
                DisplayNoMessages = false;
                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetTimeline);
            }
        }

        int _offset = 0;
        const int _limit = 10;
        bool _hasMoreItems;


        /// <summary>
        /// More items may load only when an initial load exists and is not running, the list is
        /// non-empty, and the last page reported a next page.
        /// </summary>
        bool _canLoadMoreItems =>
            LoadTimelineTask != null &&
            LoadTimelineTask.Status != TaskStatus.Running &&
            TimelineEvents != null &&
            TimelineEvents.Any() && _hasMoreItems;

        /// <summary>
        /// Appends the page at the current offset. The await has no ConfigureAwait(false), so the
        /// list changes resume on the caller's synchronization context when there is one.
        /// </summary>
        public async Task DoLoadMoreItems()
        {

            try
            {
                var timeline = await TimelineService.GetTimelineAsync(SettingsService.MemberId, _offset, _limit);

                if (timeline != null && timeline.Timelines != null && timeline.Timelines.Any())
                {
                    _offset += _limit;
                    _hasMoreItems = timeline.HasNextPage;

                    foreach (var t in timeline.Timelines)
                    {
                        // Each item is guarded on its own, so an item that fails is logged and the
                        // rest of the page is still added. The Occurrence labels tell the two
                        // catch sites apart in the log.
                        try
                        {
                            LogManager.Debug(t.TimelineType.ToString());
                            var presentableitem = PresentableTimelineHelper.GetTimelineItem(t,
                                c =>
                                {
                                    GoToItemReactions(c);
                                });

                            if (presentableitem != null)
                            {
                                TimelineEvents.Add(presentableitem);
                            }
                        }
                        catch(Exception e)
                        {
                            LogManager.Error(e, new [] { nameof(TimelineViewModel), nameof(DoLoadMoreItems)  , "Occurrence 1" } );
                        }
                    }
                }
                else
                {
                    // An empty or missing page ends paging by making _canLoadMoreItems false.
                    _hasMoreItems = false;
                    return;
                }
            }
            catch (Exception e)
            {
                LogManager.Error(e, new [] { nameof(TimelineViewModel), nameof(DoLoadMoreItems), "Occurrence 2"} );
                // A failure keeps the items already loaded and only shows the error text.
                InformationText = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionGetTimeline);
            }
        }


        private void GoToItemReactions(BasePresentableTimelineItem item)
        {
            // Set before navigating, so ResumeAsync refreshes just this item on return. The
            // navigation task is not awaited.
            NavigatingItem = item;
            NavigationService.Navigate<TimelineReactionsViewModel, BasePresentableTimelineItem>(item);
        }

        private bool _displayNoMessages = false;
        /// <summary>
        /// Unlike SetProperty, this setter raises the change event even when the value is
        /// unchanged, as do the setters of NoMessagesText and IsRefreshing.
        /// </summary>
        public bool DisplayNoMessages
        {
            get { return _displayNoMessages; }
            set
            {
                _displayNoMessages = value;
                RaisePropertyChanged(() => DisplayNoMessages);
            }
        }


        private string _noMessagesText = "";
        public string NoMessagesText
        {
            get { return _noMessagesText; }
            set
            {
                _noMessagesText = value;
                RaisePropertyChanged(() => NoMessagesText);
            }
        }

        private bool _isRefreshing;
        private string _test;

        public bool IsRefreshing
        {
            get => _isRefreshing;
            set
            {
                _isRefreshing = value;
                RaisePropertyChanged(() => IsRefreshing);
            }
        }

        public string Test
        {
            get => _test;
            set => SetProperty(ref _test, value);
        }
    }
}
