/*
 * Builds and fills the list of award shelves shown on an awards screen, either for the signed-in
 * member or for another member chosen through a navigation parameter. Prepare stores that
 * parameter, and Initialize then runs UpdateOrCreateListItems twice: first with no data, to put
 * placeholder shelves on screen, then with the shelves fetched from AchievementService. Each shelf
 * is found in AwardListItems by its AwardShelfType. When it is missing it is created by
 * CreateListItem or UpdateOrCreateCoursesShelf, and then its local awards are overwritten with the
 * matching remote award data. If loading fails, the error is logged and the list is swapped for an
 * empty one with an error message.
 */
using MideNex.Helpers;
using MideNex.PresentationHints;
using MideNex.Shared;
using MideNex.Shared.Enums.Awards;
using MideNex.Shared.Interfaces.Services;
using MideNex.Shared.Models.Achievements.Awards;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace MideNex {
    public class AwardsViewModel : BaseLoadingViewModel, MvvmCross.ViewModels.IMvxViewModel<AwardParameter> {
        /// <summary>
        /// Used as each placeholder shelf's Motivation until remote data replaces it; a shelf that
        /// the remote data leaves out keeps this text.
        /// </summary>
        private const string LOADING_MESSAGE = "Jouw overwinningen worden opgehaald...";

        /// <summary>
        /// Set by Prepare and read in Initialize; when null, the screen shows the signed-in
        /// member's awards under the default title.
        /// </summary>
        private AwardParameter _awardParameter;
        private bool _showErrorMessage;
        private string _errorMessage;

        /// <summary>
        /// Backing store for AwardListItems. The helper methods add items to this collection and
        /// move them directly, so only collection change events fire. They expect it to be
        /// non-null, which UpdateOrCreateListItems ensures before calling them.
        /// </summary>
        private ObservableCollection<AwardListItem> _awardListItems {
            get; set;
        }

        /// <summary>
        /// Filled by MvvmCross property injection rather than by the constructor, so it is only
        /// usable once the container has built the view model.
        /// </summary>
        [MvvmCross.IoC.MvxInject]
        public IAchievementService AchievementService {
            get; set;
        }

        public ObservableCollection<AwardListItem> AwardListItems {
            get {
                return _awardListItems;
            }

            set {
                _awardListItems = value;
                RaisePropertyChanged(() => AwardListItems);
            }
        }

        public AwardsViewModel() {
            Title = "Awards";
            TrackId = TrackView.PrestatiesAwards;
        }

        /// <summary>
        /// MvvmCross calls this with the navigation parameter before Initialize runs.
        /// </summary>
        public void Prepare(AwardParameter awardParameter)
        {
            _awardParameter = awardParameter;
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            try
            {
                // The loading indicator stays hidden for the signed-in member because the
                // placeholder shelves already show the loading text. It is turned on only for
                // another member, whose shelves are not created until data arrives.
                ShowLoadingIndicator = false;
                ShowContent = true;

                int memberId = Settings.MemberId;
                bool isFriend = false;
                if (_awardParameter != null)
                {
                    if (!String.IsNullOrEmpty(_awardParameter.AlternativeTitle))
                    {
                        Title = _awardParameter.AlternativeTitle;
                    }

                    // A MemberId of -1 keeps the signed-in member's id. Any other value switches
                    // to that member and to friend mode, which changes which shelves are shown and
                    // flags each updated award as a friend award.
                    if(_awardParameter.MemberId != -1)
                    {
                        memberId = _awardParameter.MemberId;
                        isFriend = true;
                        ShowLoadingIndicator = true;
                    }
                }

                // First pass without remote data: for the signed-in member it creates the
                // placeholder shelves at once; in friend mode it only makes sure the collection
                // exists.
                UpdateOrCreateListItems(isFriend);

                var remoteAwards = await AchievementService.GetAwardsAsync(memberId);

                // Second pass fills the existing shelves with remote data and, in friend mode,
                // creates only the shelves that the response contains.
                UpdateOrCreateListItems(isFriend, remoteAwards);

                ShowLoadingIndicator = false;

            }
            catch (Exception e)
            {
                // Any failure in the fetch or the update ends up here. The list is replaced rather
                // than cleared, so a property change reaches the view, and the error text comes
                // from the shared helper for the awards action.
                LogManager.Error(e, new string[] { nameof(AwardsViewModel), nameof(Initialize) });
                AwardListItems = new ObservableCollection<AwardListItem>();
                ShowErrorMessage = true;
                ErrorMessage = ErrorMessageHelper.ShowErrorMessage(ErrorMessageHelper.ActionShowAwards);
            }
        }

        public bool ShowErrorMessage {
            get {
                return _showErrorMessage;
            }
            set {
                _showErrorMessage = value;
                RaisePropertyChanged(() => ShowErrorMessage);
            }
        }

        public string ErrorMessage {
            get {
                return _errorMessage;
            }
            set {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        /// <summary>
        /// New shelves are appended, so the order in which these calls first meet each type fixes
        /// the list order. For the signed-in member, the placeholder pass sets the order
        /// HandicapProgression, Stableford, Rounds, PlayedCourses, NumberOfStrokes, Birdies,
        /// Eagles, SingleScore. In friend mode, the order of the remote branch below applies
        /// instead. In friend mode without remote data, only the empty collection is ensured.
        /// </summary>
        public void UpdateOrCreateListItems(bool isFriend, List<AwardShelf> awardsToUpdate = null)
        {
            if(AwardListItems == null)
            {
                AwardListItems = new ObservableCollection<AwardListItem>();
            }

            if (awardsToUpdate != null)
            {
                // The events shelf is handled only when the response has one, in both modes, and
                // it is moved to the top of the list when it is first created.
                if (awardsToUpdate.FirstOrDefault(arg => arg.Type == AwardShelfType.Events) != null)
                {
                    UpdateOrCreateAwardShelf(AwardShelfType.Events, awardsToUpdate.FirstOrDefault(s => s.Type == AwardShelfType.Events), true, isFriend);
                }
                // shouldShowShelf is always true for the signed-in member, so each shelf is
                // visited even when the response lacks it. A missing shelf gets a null remote
                // shelf and keeps its placeholder awards and loading text.
                if (shouldShowShelf(isFriend, awardsToUpdate, AwardShelfType.Rounds))
                {
                    UpdateOrCreateAwardShelf(AwardShelfType.Rounds, awardsToUpdate.FirstOrDefault(s => s.Type == AwardShelfType.Rounds), false, isFriend);
                }

                if (shouldShowShelf(isFriend, awardsToUpdate, AwardShelfType.Birdies))
                {
                    UpdateOrCreateAwardShelf(AwardShelfType.Birdies, awardsToUpdate.FirstOrDefault(s => s.Type == AwardShelfType.Birdies), false, isFriend);
                }
                if (shouldShowShelf(isFriend, awardsToUpdate, AwardShelfType.Eagles))
                {
                    UpdateOrCreateAwardShelf(AwardShelfType.Eagles, awardsToUpdate.FirstOrDefault(s => s.Type == AwardShelfType.Eagles), false, isFriend);
                }
                if (shouldShowShelf(isFriend, awardsToUpdate, AwardShelfType.Stableford))
                {
                    UpdateOrCreateAwardShelf(AwardShelfType.Stableford, awardsToUpdate.FirstOrDefault(s => s.Type == AwardShelfType.Stableford), false, isFriend);
                }
                if (shouldShowShelf(isFriend, awardsToUpdate, AwardShelfType.NumberOfStrokes))
                {
                    UpdateOrCreateAwardShelf(AwardShelfType.NumberOfStrokes, awardsToUpdate.FirstOrDefault(s => s.Type == AwardShelfType.NumberOfStrokes), false, isFriend);
                }

                // The played-courses shelf has its own method because its awards are rebuilt from
                // the earned remote entries instead of being matched one by one.
                if (shouldShowShelf(isFriend, awardsToUpdate, AwardShelfType.PlayedCourses))
                {
                    UpdateOrCreateCoursesShelf(awardsToUpdate.FirstOrDefault(s => s.Type == AwardShelfType.PlayedCourses), isFriend);
                }
                if (shouldShowShelf(isFriend, awardsToUpdate, AwardShelfType.HandicapProgression))
                {
                    UpdateOrCreateAwardShelf(AwardShelfType.HandicapProgression, awardsToUpdate.FirstOrDefault(s => s.Type == AwardShelfType.HandicapProgression), false, isFriend);
                }
                if (shouldShowShelf(isFriend, awardsToUpdate, AwardShelfType.SingleScore))
                {
                    UpdateOrCreateAwardShelf(AwardShelfType.SingleScore, awardsToUpdate.FirstOrDefault(s => s.Type == AwardShelfType.SingleScore), false, isFriend);
                }
            }
            else if (!isFriend)
            {
                // The events shelf is not created without remote data. This call only reaches it
                // when an earlier pass already added it, and with a null remote shelf it leaves
                // that shelf unchanged.
                if(_awardListItems.FirstOrDefault(c => c.ShelfType == AwardShelfType.Events) != null)
                {
                    UpdateOrCreateAwardShelf(AwardShelfType.Events, null, false, false);
                }

                UpdateOrCreateAwardShelf(AwardShelfType.HandicapProgression, null, false, false);
                UpdateOrCreateAwardShelf(AwardShelfType.Stableford, null, false, false);
                UpdateOrCreateAwardShelf(AwardShelfType.Rounds, null, false, false);
                UpdateOrCreateCoursesShelf(null, false);

                UpdateOrCreateAwardShelf(AwardShelfType.NumberOfStrokes, null, false, false);
                UpdateOrCreateAwardShelf(AwardShelfType.Birdies, null, false, false);
                UpdateOrCreateAwardShelf(AwardShelfType.Eagles, null, false, false);

                UpdateOrCreateAwardShelf(AwardShelfType.SingleScore, null, false, false);
            }
        }

        /// <summary>
        /// Builds one placeholder shelf for the given type and appends it to AwardListItems. The
        /// switch picks the title, an icon name, whether a subtitle is shown and the badge
        /// position; the defaults are a shown subtitle and position 1. The awards then depend on
        /// the type. NumberOfStrokes and Stableford get a red nine-hole award and a gold
        /// eighteen-hole award, Events gets three bronze entries, SingleScore gets one gold award,
        /// and the rest get bronze, silver and gold. For example, HandicapProgression yields three
        /// awards at badge position 0 with "%" as their threshold addition.
        /// </summary>
        private void CreateListItem(AwardShelfType type)
        {
            try
            {
                string title = string.Empty;
                string subtitle = string.Empty;
                bool showSubTitle = true;
                int badgePosition = 1;
                string replacer = string.Empty;

                switch (type)
                {
                    case AwardShelfType.Events:
                        title = "Golf events - Ik was erbij!";
                        // For events, this icon name also serves as the prefix of each event
                        // entry's not-earned image name.
                        subtitle = "icon_award_event";
                        showSubTitle = false;
                        badgePosition = 4;
                        break;

                    case AwardShelfType.Rounds:
                        title = "Gespeelde rondes";
                        subtitle = "icon_award_ronde";
                        break;
                    case AwardShelfType.Birdies:
                        title = "Gemaakte birdies";
                        subtitle = "icon_award_birdie";
                        break;
                    case AwardShelfType.Eagles:
                        title = "Gemaakte eagles";
                        subtitle = "icon_award_eagle";
                        break;
                    case AwardShelfType.NumberOfStrokes:
                        title = "Minste aantal slagen";
                        subtitle = "icon_award_least_strokes";
                        showSubTitle = false;
                        badgePosition = 3;
                        break;

                    case AwardShelfType.Stableford:

                        title = "Stableford highscore";
                        subtitle = "icon_award_stableford_hiscore";
                        showSubTitle = false;
                        badgePosition = 2;
                        break;

                    case AwardShelfType.HandicapProgression:
                        title = "Handicap verbetering";
                        subtitle = "icon_award_handicap_progression";
                        replacer = "%";
                        badgePosition = 0;
                        break;

                    case AwardShelfType.SingleScore:
                        title = "Hole in one";
                        subtitle = "icon_hole_in_one";
                        badgePosition = 0;
                        showSubTitle = false;
                        break;
                }

                // The subtitle is "in" plus the current year from the device clock. Shelves with
                // showSubTitle false get an empty one.
                var year = DateTime.Now.Year;

                var subTitle = showSubTitle ? $@"in {year}" : string.Empty;

                var item = new AwardListItem()
                {
                    Title = title,
                    SubTitle = subTitle,
                    Motivation = LOADING_MESSAGE,
                    Awards = new List<AwardOnShelf>(),
                    ShelfType = type,
                };

                if (type == AwardShelfType.NumberOfStrokes || type == AwardShelfType.Stableford)
                {
                    item.Awards.Add(new RedAwardOnShelf()
                    {
                        Title = "*9* HOLES BAAN",
                        BadgePosition = badgePosition,
                        AwardType = AwardType.NineHoles
                    });
                    item.Awards.Add(new GoldAwardOnShelf()
                    {
                        Title = "*18* HOLES BAAN",
                        BadgePosition = badgePosition,
                        AwardType = AwardType.EighteenHoles
                    });
                }
                else if (type == AwardShelfType.Events)
                {
                    // Each event entry has a Counter equal to its Threshold, because
                    // UpdateAwardOnShelf tells event awards apart by Counter. The third entry
                    // hides its badge instead of setting a position.
                    item.Awards.Add(new BronzeAwardOnShelf() { NotEarnedImage = $"{subtitle}_klm_open_empty", BadgePosition = badgePosition, TresholdAddition = replacer, Threshold = 2017, Counter = 2017, AwardType = AwardType.Event, PrimaryColor = System.Drawing.Color.FromArgb(0, 91, 144, 255), SecondaryColor = System.Drawing.Color.FromArgb(0, 52, 127, 255) });
                    item.Awards.Add(new BronzeAwardOnShelf() { NotEarnedImage = $"{subtitle}_klm_open_empty", BadgePosition = badgePosition, TresholdAddition = replacer, Threshold = 2018, Counter = 2018, AwardType = AwardType.Event, PrimaryColor = System.Drawing.Color.FromArgb(0, 91, 144, 255), SecondaryColor = System.Drawing.Color.FromArgb(0, 52, 127, 255) });
                    item.Awards.Add(new BronzeAwardOnShelf() { NotEarnedImage = $"{subtitle}_klm_open_empty", ShowBadge = false, TresholdAddition = replacer, Threshold = 2019, Counter = 2019, AwardType = AwardType.Event, PrimaryColor = System.Drawing.Color.FromArgb(0, 91, 144, 255), SecondaryColor = System.Drawing.Color.FromArgb(0, 52, 127, 255) });
                }
                else if (type == AwardShelfType.SingleScore)
                {
                    item.Awards.Add(new GoldAwardOnShelf()
                    {
                        BadgePosition = badgePosition,
                        TresholdAddition = replacer,
                        AwardType = AwardType.SingleType
                    });
                }
                else
                {
                    item.Awards.Add(new BronzeAwardOnShelf() { BadgePosition = badgePosition, TresholdAddition = replacer });
                    item.Awards.Add(new SilverAwardOnShelf() { BadgePosition = badgePosition, TresholdAddition = replacer });
                    item.Awards.Add(new GoldAwardOnShelf() { BadgePosition = badgePosition, TresholdAddition = replacer });
                }

                AwardListItems.Add(item);
            }
            catch (Exception e)
            {
                // A failure is logged and swallowed, so no item is added and the caller's
                // follow-up lookup finds nothing for this type.
                LogManager.Error(e, new string[] { nameof(AwardsViewModel), nameof(CreateListItem) });
            }
        }

        /// <summary>
        /// Finds the shelf of the given type, creating it through CreateListItem when it is
        /// missing. It then copies the remote shelf's motivation text and each remote award into
        /// that shelf. A null remote shelf leaves an existing shelf untouched. addToTop moves only
        /// a newly created shelf to index 0, so later passes do not reorder it.
        /// </summary>
        private void UpdateOrCreateAwardShelf(AwardShelfType shelfType, AwardShelf remoteShelf = null, bool addToTop = false, bool isFriend = false)
        {
            var item = _awardListItems.FirstOrDefault(c => c.ShelfType == shelfType);

            if (item == null)
            {
                CreateListItem(shelfType);
                // CreateListItem appends without returning the item, so it is looked up again by
                // type.
                item = _awardListItems.FirstOrDefault(c => c.ShelfType == shelfType);

                if (addToTop)
                {
                    int index = _awardListItems.IndexOf(item);
                    _awardListItems.Move(index, 0);
                }
            }

            if (remoteShelf != null)
            {
                item.Motivation = remoteShelf.MotivationText;

                if (remoteShelf.Awards != null)
                {
                    foreach (var award in remoteShelf.Awards)
                    {
                        UpdateAwardOnShelf(item.Awards, remoteShelf, award.Type, award, isFriend);
                    }
                }
            }
        }

        /// <summary>
        /// Copies remote fields onto the first local award with the same AwardType. For non-event
        /// types the remote side is also the first award of that type, so when one shelf's response
        /// holds several awards of one type, each iteration copies the same one. Event awards share
        /// one type and are instead paired by Counter: a remote event whose Counter equals a
        /// placeholder's Counter updates that placeholder. Remote awards without a local
        /// counterpart are ignored.
        /// </summary>
        private void UpdateAwardOnShelf(List<AwardOnShelf> localAwards, AwardShelf remoteShelf, AwardType type, Award award, bool isFriend)
        {
            var localAward = localAwards.FirstOrDefault(c => c.AwardType == type);
            var remoteAward = remoteShelf.Awards.FirstOrDefault(c => c.Type == type);

            if (type == AwardType.Event)
            {
                localAward = localAwards.Where(arg => arg.AwardType == type).FirstOrDefault(c => c.Counter == award.Counter);
                remoteAward = remoteShelf.Awards.Where(arg => arg.Type == type).FirstOrDefault(c => c.Counter == award.Counter);
            }

            if (localAward != null && remoteAward != null)
            {
                localAward.MemberAwardId = remoteAward.MemberAwardId;
                localAward.EarnedImage = remoteAward.ShelfImageURL;
                localAward.NotEarnedImage = remoteAward.ShelfEmptyImageURL;
                localAward.HasEarned = remoteAward.Awarded;
                // Counter and Threshold are overwritten from the remote award. For events the
                // Counter is the value just matched on, so the pairing still holds on later
                // passes.
                localAward.Counter = remoteAward.Counter;
                localAward.Threshold = remoteAward.Threshold;
                localAward.IsFriendAward = isFriend;
            }
        }

        /// <summary>
        /// Rebuilds the played-courses shelf, creating a CourseAwardListItem when the list has none
        /// of that type. The title and current image are reset on every call. The award list ends
        /// up holding only the earned remote course awards, each marked as earned and tagged with
        /// the friend flag. CurrentAward becomes the first of them, or null when none were earned
        /// or no remote shelf was given, as in the placeholder pass.
        /// </summary>
        private void UpdateOrCreateCoursesShelf(AwardShelf remoteCourseShelf = null, bool isFriend = false)
        {
            var shelf = _awardListItems.FirstOrDefault(c => c.ShelfType == AwardShelfType.PlayedCourses) as CourseAwardListItem;

            if (shelf == null)
            {
                shelf = new CourseAwardListItem()
                {
                    ShelfType = AwardShelfType.PlayedCourses,
                    Awards = new List<AwardOnShelf>()
                };
                _awardListItems.Add(shelf);
            }

            shelf.CurrentAwardImage = "icon_award_new_course_empty";

            shelf.Title = "Verschillende banen bespeeld";

            shelf.Awards.Add(new AwardOnShelf()
            {
                Title = "*Hop de baan op* voor deze eerste award".ToUpper(),
                NotEarnedImage = "icon_award_new_course_empty",
                EarnedImage = "icon_award_new_course_empty",
                HasEarned = false,
                IsFriendAward = isFriend
            });

            if (shelf != null)
            {
                shelf.Awards = new List<AwardOnShelf>();
            }

            var remoteCourses = new List<Award>();

            if (remoteCourseShelf != null && remoteCourseShelf.Awards != null)
            {
                // Unearned remote course entries are filtered out here, so they never appear on
                // the shelf.
                remoteCourses = remoteCourseShelf.Awards.Where(c => c.Awarded).ToList();
            }

            // Entries are numbered counting down from the number of earned remote awards. For
            // example, with 3 awards the titles become #3, #2 and #1 in list order.
            if (remoteCourses.Count > 0)
            {
                var counter = remoteCourses.Count;

                // The loop walks only the earned awards in remoteCourses, and marks each one as
                // earned.
                foreach (var remoteAward in remoteCourses)
                {
                    shelf.Awards.Add(new AwardOnShelf()
                    {
                        Title = $"#{counter} {remoteAward.AwardDescription}".ToUpper(),
                        Counter = remoteAward.Counter,
                        EarnedImage = remoteAward.ShelfImageURL,
                        NotEarnedImage = remoteAward.ShelfEmptyImageURL,
                        HasEarned = true,
                        MemberAwardId = remoteAward.MemberAwardId,
                        IsFriendAward = isFriend
                    });

                    counter--;
                }
            }

            shelf.CurrentAward = shelf.Awards.FirstOrDefault();
        }

        /// <summary>
        /// For the signed-in member every shelf is shown; in friend mode a shelf is shown only when
        /// the response holds one of that type. In friend mode awardsToUpdate must be non-null,
        /// which holds because the caller uses this only inside its non-null branch.
        /// </summary>
        private bool shouldShowShelf(bool isFriend, List<AwardShelf> awardsToUpdate, AwardShelfType type)
        {
            if (!isFriend)
            {
                return true;
            }

            return awardsToUpdate.FirstOrDefault(arg => arg.Type == type) != null;
        }
    }
}
