/*
 * Builds a three-row achievements menu for handicap ranking, birdie ranking and awards, then
 * fetches the member's data for each row through the injected achievement service. Each fetched
 * value goes through a property setter that raises a change notification and then rewrites the
 * matching row's subtitle, so the rows start with fixed text and update as data arrives. Each
 * row's select command navigates to its own detail view model, and RowSelectedByObject lets a
 * bound list forward a tapped row to that row's command. The three fetches run one after another,
 * each guarded on its own.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using MideNex.Helpers;
using MideNex.Shared;
using MideNex.Shared.Helpers;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Achievements;
using MideNex.Shared.Models.Achievements.Awards;
using MvvmCross.Commands;
using MvvmCross.IoC;

namespace MideNex
{
    public class AchievementsViewModel : BaseViewModel
    {
        /// <summary>
        /// The rows are kept in fields so the ranking and award setters can change their subtitles
        /// after ListItems is built; they are the same instances placed in the collection.
        /// </summary>
        MyGameListItemViewModel handicapRankingListItem;
        MyGameListItemViewModel birdieRankingListItem;
        MyGameListItemViewModel awardsListItem;

        private HandicapRanking _handicapRanking;
        private BirdieRanking _birdieRanking;
        private System.Collections.Generic.List<AwardShelf> _awards;

        [MvxInject] public IAchievementService AchievementService { get; set; }

        private MvxCommand<MyGameListItemViewModel> _rowSelectedByObject;

        /// <summary>
        /// The rows must exist before Initialize assigns the ranking properties, because the
        /// handicap and birdie setters skip the subtitle update when their row is null.
        /// </summary>
        public AchievementsViewModel()
        {
            Title = "Prestaties";
            TrackId = TrackView.MijnspelPrestaties;

            handicapRankingListItem = new MyGameListItemViewModel
            {
                Title = "Handicap Ranking",
                SubTitle = "Op welke plaats sta je in vergelijking met anderen?",
                Image = "icon_mijn_spel_prestaties_handicap_ranking",
                SelectCommand = new MvxAsyncCommand(NavigateToHandicap)
            };

            birdieRankingListItem = new MyGameListItemViewModel
            {
                Title = "Big Green Egg Birdieranking",
                SubTitle = "Op welke plaats sta je in vergelijking met anderen?",
                Image = "icon_mijn_spel_prestaties_birdie_ranking",
                SelectCommand = new MvxAsyncCommand(NavigateToBirdyRanking)
            };

            awardsListItem = new MyGameListItemViewModel
            {
                Title = "Awards",
                SubTitle = "Alle prijzen die ik heb gewonnen",
                Image = "icon_mijn_spel_prestaties_awards",
                SelectCommand = new MvxAsyncCommand(NavigateToAwards)
            };

            // Collection order is the order the rows are listed in.
            ListItems = new ObservableCollection<MyGameListItemViewModel>
            {
                handicapRankingListItem,
                birdieRankingListItem,
                awardsListItem
            };

            // Receives the row itself from the list binding and runs that row's own SelectCommand,
            // so navigation stays defined per row rather than here.
            _rowSelectedByObject = new MvxCommand<MyGameListItemViewModel>((selectedItem) =>
             {
                 selectedItem.SelectCommand.Execute();
             });
        }

        /// <summary>
        /// The base initialization is awaited first, then the three fetches run in sequence, all
        /// keyed on the same Settings.MemberId.
        /// </summary>
        public override async System.Threading.Tasks.Task Initialize()
        {
            await base.Initialize();

            // Each fetch has its own try block, so a failed handicap call still lets birdie and
            // awards load; the failed property is not assigned and its row keeps its default
            // subtitle. The occurrence labels tell the three failures apart in the log.
            try
            {
                HandicapRanking = await AchievementService.GetHandicapRankingAsync(Settings.MemberId);
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, nameof(AchievementsViewModel), nameof(Initialize), "Occurrence 1");
            }

            try
            {
                BirdieRanking = await AchievementService.GetBirdieRankingAsync(Settings.MemberId);
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, nameof(AchievementsViewModel), nameof(Initialize), "Occurrence 2");
            }

            try
            {
                Awards = await AchievementService.GetAwardsAsync(Settings.MemberId);
            }
            catch (Exception ex)
            {
                LogManager.Error(ex, nameof(AchievementsViewModel), nameof(Initialize), "Occurrence 3");
            }
        }

        /// <summary>
        /// ConfigureAwait(false) lets the continuation resume off the captured context; nothing
        /// runs after the await here.
        /// </summary>
        private async System.Threading.Tasks.Task NavigateToHandicap()
        {
            await NavigationService.Navigate<HandicapRankingViewModel>().ConfigureAwait(false);
        }

        private async System.Threading.Tasks.Task NavigateToBirdyRanking()
        {
            await NavigationService.Navigate<BirdieRankingViewModel>().ConfigureAwait(false);
        }

        private async System.Threading.Tasks.Task NavigateToAwards()
        {
            await NavigationService.Navigate<AwardsViewModel>().ConfigureAwait(false);
        }

        /// <summary>
        /// Private auto-property acting as the backing store for ListItems.
        /// </summary>
        ObservableCollection<MyGameListItemViewModel> _listItems
        {
            get;
            set;
        }
        public ObservableCollection<MyGameListItemViewModel> ListItems
        {
            get { return _listItems; }
            // Replacing the whole collection raises a notification; edits to items inside it rely
            // on the collection and the items themselves.
            set
            {
                _listItems = value;
                RaisePropertyChanged(() => ListItems);
            }
        }

        public HandicapRanking HandicapRanking
        {
            get => _handicapRanking;
            set
            {
                _handicapRanking = value;
                RaisePropertyChanged(() => HandicapRanking);

                // The subtitle is rewritten only when the ranking and its Friends part are
                // present; otherwise the constructor's text stays.
                if (HandicapRanking != null && HandicapRanking.Friends != null && handicapRankingListItem != null)
                {
                    // A friends total above one means the group holds others besides the member,
                    // e.g. Total 3 and Rank 2 shows place 2 within the friend group. A total of 1
                    // or less falls back to the overall national rank, and "-" is shown when
                    // Overall is also null.
                    if (HandicapRanking.Friends.Total > 1)
                    {
                        handicapRankingListItem.SubTitle = $"Je staat op plaats {NumberFormatter.Format(HandicapRanking.Friends.Rank)} binnen je vriendengroep";
                    }
                    else if (HandicapRanking.Overall != null)
                    {
                        handicapRankingListItem.SubTitle = $"Je staat op plaats {NumberFormatter.Format(HandicapRanking.Overall.Rank)} binnen Nederland";
                    }
                    else
                    {
                        handicapRankingListItem.SubTitle = "-";
                    }
                }
            }
        }

        public BirdieRanking BirdieRanking
        {
            get => _birdieRanking;
            set
            {
                _birdieRanking = value;
                RaisePropertyChanged(() => BirdieRanking);

                // Same selection as the handicap row: friends rank when the group has more than
                // one member, else overall rank, else "-".
                if (BirdieRanking != null && BirdieRanking.Friends != null && birdieRankingListItem != null)
                {
                    if (BirdieRanking.Friends.Total > 1)
                    {
                        birdieRankingListItem.SubTitle = $"Je staat op plaats {NumberFormatter.Format(BirdieRanking.Friends.Rank)} binnen je vriendengroep";
                    }
                    else if (BirdieRanking.Overall != null)
                    {
                        birdieRankingListItem.SubTitle = $"Je staat op plaats {NumberFormatter.Format(BirdieRanking.Overall.Rank)} binnen Nederland";
                    }
                    else
                    {
                        birdieRankingListItem.SubTitle = "-";
                    }
                }
            }
        }

        public System.Collections.Generic.List<AwardShelf> Awards
        {
            get => _awards;
            set
            {
                _awards = value;
                RaisePropertyChanged(() => Awards);

                // Counts awarded entries across all shelves, e.g. shelves holding [awarded, not
                // awarded] and [awarded] give 2. A shelf with a null Awards list makes LINQ throw
                // ArgumentNullException, which is caught so the subtitle keeps its previous text.
                if (Awards != null)
                {
                    try
                    {
                        awardsListItem.SubTitle = $"Je hebt {Awards.Sum(s => s.Awards.Count(a => a.Awarded))} awards in je prijzenkast";
                    }
                    catch (ArgumentNullException) { }
                }
            }
        }

        public MvxCommand<MyGameListItemViewModel> RowSelectedByObject
        {
            get { return this._rowSelectedByObject; }
        }
    }
}
